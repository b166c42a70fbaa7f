/*
 * Builds a new mesh with the source's vertices, triangles, first two UV sets, normals, colors and
 * tangents.
 */
using UnityEngine;

public static class MeshExtension
{
	public static Mesh Copy (this Mesh mesh)
	{
		Mesh result = new Mesh();

		// Vertices are set before triangles because Unity rejects triangle indices that point past
		// the current vertex count.
		result.vertices = mesh.vertices;
		result.triangles = mesh.triangles;
		result.uv = mesh.uv;
		result.uv2 = mesh.uv2; 
		result.normals = mesh.normals;
		result.colors = mesh.colors;
		result.tangents = mesh.tangents;

		return result;
	}
}
