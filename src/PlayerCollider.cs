/*
 * Draws a half-transparent red unit cube in the editor, following this transform's position,
 * rotation and scale.
 */
using UnityEngine;

public class PlayerCollider : MonoBehaviour
{
    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(1f, 0f, 0f, 0.5f);
        Gizmos.matrix = base.transform.localToWorldMatrix;
        Gizmos.DrawCube(Vector3.zero, Vector3.one);
    }
}
