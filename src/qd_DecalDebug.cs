/*
 * In the scene view, draws each vertex normal of this object's shared mesh as a 0.2-unit
 * world-space line.
 */
using UnityEngine;

public class qd_DecalDebug : MonoBehaviour
{
    void OnDrawGizmos()
    {
        Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
        for(int i = 0; i < mesh.normals.Length; i++)
        {
            Gizmos.DrawLine(transform.TransformPoint(mesh.vertices[i]), transform.TransformPoint(mesh.vertices[i]) + transform.TransformDirection(mesh.normals[i]) * 0.2f );
        }
    }
}
