using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rebuilds vertex normals with a smoothing angle: faces meeting at less than the angle share a
/// smooth normal at their common points, sharper edges stay hard.
/// </summary>
public static class NormalSolver {

	public static void RecalculateNormals(Mesh mesh, float angle)
	{
		Vector3[] vertices = mesh.vertices;
		int[] triangles = mesh.triangles;
		float cosLimit = Mathf.Cos(angle * Mathf.Deg2Rad);

		// Face normals, and which faces touch each vertex index and each position.
		int nbTri = triangles.Length / 3;
		Vector3[] faceNormals = new Vector3[nbTri];
		List<int>[] facesOfVertex = new List<int>[vertices.Length];
		Dictionary<(float, float, float), List<int>> facesAtPos = new Dictionary<(float, float, float), List<int>>();
		for (int t = 0; t < nbTri; t++)
		{
			Vector3 a = vertices[triangles[t * 3]];
			faceNormals[t] = Vector3.Cross(vertices[triangles[t * 3 + 1]] - a, vertices[triangles[t * 3 + 2]] - a).normalized;
			for (int k = 0; k < 3; k++)
			{
				int v = triangles[t * 3 + k];
				if (facesOfVertex[v] == null) facesOfVertex[v] = new List<int>();
				facesOfVertex[v].Add(t);
				var key = (vertices[v].x, vertices[v].y, vertices[v].z);
				List<int> list;
				if (!facesAtPos.TryGetValue(key, out list))
				{
					list = new List<int>();
					facesAtPos[key] = list;
				}
				if (!list.Contains(t)) list.Add(t);
			}
		}

		// Each vertex takes the mean of the faces at its position that lie within the angle of its own faces.
		Vector3[] normals = new Vector3[vertices.Length];
		for (int v = 0; v < vertices.Length; v++)
		{
			if (facesOfVertex[v] == null) continue;
			Vector3 own = Vector3.zero;
			foreach (int t in facesOfVertex[v]) own += faceNormals[t];
			own = own.normalized;
			Vector3 sum = Vector3.zero;
			foreach (int t in facesAtPos[(vertices[v].x, vertices[v].y, vertices[v].z)])
			{
				if (Vector3.Dot(faceNormals[t], own) >= cosLimit) sum += faceNormals[t];
			}
			normals[v] = sum.normalized;
		}
		mesh.normals = normals;
	}
}
