/*
 * Builds road sections as bare GameObjects with an MCRoad component and checks what it generates:
 * the mesh and its collider, the side trigger, the lights, the links between chained sections and
 * their numbering, plus the static UV, triangle and normal helpers. updateAll regenerates
 * everything from the section's fields, so the tests set fields first and then call it, and call
 * it again to see what is reused and what is rebuilt.
 */
using System.Linq;
using BralaRa;
using UnityEngine;
using Xunit;

public class RoadTests : GameTest
{
	/// <summary>
	/// Gives each section a renderer whose material is named Asphalt, so the trigger's material can
	/// later be checked by name.
	/// </summary>
	static MCRoad Road(string name, Vector3 at)
	{
		GameObject go = new GameObject(name);
		go.transform.position = at;
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "Asphalt" };
		return go.AddComponent<MCRoad>();
	}

	/// <summary>
	/// Vector equality within 0.001, reporting both values when it fails.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.001f, expected + " != " + actual);
	}

	[Fact]
	public void RoadSectionGetsItsMeshSideTriggerAndLights()
	{
		// Placed at x 10 so local and world positions differ; the spine must still lie on the
		// local z axis.
		MCRoad road = Road("Road", new Vector3(10f, 0f, 0f));
		road.useSideColliderLeft = road.useSideColliderRight = true;
		road.sideObjectsLeft = road.sideObjectsRight = true;
		road.updateAll();

		Mesh mesh = road.GetComponent<MeshFilter>().mesh;
		Assert.Same(mesh, road.GetComponent<MeshCollider>().sharedMesh);
		// 96 quads, each with four vertices and six triangle indices.
		Assert.Equal(96 * 4, mesh.vertices.Length);
		Assert.Equal(96 * 6, mesh.triangles.Length);
		Assert.Equal(mesh.vertices.Length, mesh.uv.Length);
		Assert.All(mesh.uv, uv => Assert.True(uv.x >= 0f && uv.x <= 1f && uv.y >= 0f && uv.y <= 1f));
		Assert.All(mesh.normals, n => Assert.True(Mathf.Abs(n.magnitude - 1f) < 0.001f && n.y > -0.001f));
		// Normals are unit length and never point down, and vertices within 1.5 of the centre line
		// face straight up, so the running surface is flat.
		Assert.All(mesh.vertices.Select((v, i) => (v, n: mesh.normals[i])).Where(p => Mathf.Abs(p.v.x) < 1.5f), p => Near(Vector3.up, p.n));
		Assert.All(road.spineSegs, p => Assert.True(p.x == 0f && p.y == 0f));
		// Spine points rise strictly in z, and the fifth sits at z 10.
		Assert.True(road.spineSegs.Zip(road.spineSegs.Skip(1), (p, q) => q.z > p.z).All(b => b));
		Assert.Equal(10f, road.spineSegs[4].z, 0);

		GameObject trigger = road.triggerObject;
		Assert.Same(road.transform, trigger.transform.parent);
		Assert.True(trigger.GetComponent<Collider>().isTrigger);
		Assert.False(trigger.GetComponent<MeshRenderer>().enabled);
		Assert.Equal("Asphalt", trigger.GetComponent<MeshRenderer>().sharedMaterial.name);
		Vector3[] sides = trigger.GetComponent<MeshCollider>().sharedMesh.vertices;
		// The side trigger has 272 vertices, all more than 3.5 out to either side and at least 0.2
		// up.
		Assert.Equal(272, sides.Length);
		Assert.All(sides, v => Assert.True(Mathf.Abs(v.x) > 3.5f && v.y >= 0.2f));

		// Eight lights in left and right pairs at x -2 and 2, placed at the z of spine points 1,
		// 3, 5 and 7; the first faces right, the second left, and the temporary helper object is
		// gone afterwards.
		Assert.Equal(8, road.myLights.Count);
		Assert.All(road.myLights, l => Assert.Same(road.transform, l.transform.parent));
		Vector3[] lights = road.myLights.Select(l => l.transform.localPosition).ToArray();
		Assert.Equal(new[] { -2f, 2f, -2f, 2f, -2f, 2f, -2f, 2f }, lights.Select(p => (float)System.Math.Round(p.x, 3)));
		Assert.Equal(new[] { 1, 1, 3, 3, 5, 5, 7, 7 }.Select(i => System.Math.Round(road.spineSegs[i].z, 3)), lights.Select(p => System.Math.Round(p.z, 3)));
		Near(Vector3.right, road.myLights[0].transform.forward);
		Near(Vector3.left, road.myLights[1].transform.forward);
		Assert.Null(GameObject.Find("tempTransform"));

		GameObject firstLight = road.myLights[0];
		// A second update keeps the lights and the trigger but builds a new mesh; turning off both
		// side colliders destroys the trigger.
		road.updateAll();
		Assert.Same(firstLight, road.myLights[0]);
		Assert.Same(trigger, road.triggerObject);
		Assert.NotSame(mesh, road.GetComponent<MeshFilter>().mesh);
		road.useSideColliderLeft = road.useSideColliderRight = false;
		road.updateAll();
		Assert.True(trigger == null);

		// The bottom and skin options add 32 quads, giving 128 in all.
		road.addBottom = road.skinSplit_Bottom = road.skinFake_Middle = true;
		road.updateAll();
		Assert.Equal(128 * 4, road.GetComponent<MeshFilter>().mesh.vertices.Length);
	}

	[Fact]
	public void ChainedSectionsShareTheirEndsAndNumberAlongTheChain()
	{
		MCRoad a = Road("A", new Vector3(10f, 0f, 0f)), b = Road("B", new Vector3(-50f, 0f, 0f)), c = Road("C", new Vector3(0f, 0f, 90f));
		a.nextRoad = b; b.lastRoad = a; b.nextRoad = c; c.lastRoad = b;
		// Changing A's end position, turn and width carries over to B's start, while B's end still
		// meets C's start.
		a.endPos = new Vector3(5f, 0f, 20f);
		a.turnEnd = 30f;
		a.segmentWidthEnd = 2f;
		a.updateAll();

		Near(a.worldEndPos, b.worldStartPos);
		Assert.Equal(30f, b.startRotation.eulerAngles.y, 3);
		Assert.Equal(2f, b.segmentWidthStart);
		Near(c.worldStartPos, b.worldEndPos);
		// A's last cross-section strip must match B's first point by point in world space, so the
		// seam has no gap.
		int last = a.strips.Count - 1;
		Assert.Equal(a.strips[last].Count, b.strips[0].Count);
		for (int k = 0; k < b.strips[0].Count; k++)
			Near(a.transform.TransformPoint(a.strips[last][k]), b.transform.TransformPoint(b.strips[0][k]));

		foreach (float t in new[] { 0.3f, 1f })
			Near(a.currentBezier.pointAtTime(t), a.currentBezier.doPointAtTime(t));

		// Called on the last section, updateIDs numbers the chain from its head; every section
		// after the first is renamed with its index, and the first keeps its name.
		c.updateIDs();
		Assert.Equal(new[] { 0, 1, 2 }, new[] { a.myID, b.myID, c.myID });
		Assert.Equal(new[] { "A", "rd_RoadSection_1", "rd_RoadSection_2" }, new[] { a.name, b.name, c.name });
	}

	[Fact]
	public void UVsTrianglesAndNormalsFollowTheirRules()
	{
		Vector2[] uv = new Vector2[12];
		// setUV writes four UVs from the given index and returns the next free index; at the array
		// end or at -1 it writes nothing and returns the index unchanged.
		Assert.Equal(4, RoadUVs.setUV(0, uv, RoadUVs.roadTypes.STRIPES));
		Assert.Equal(new[] { new Vector2(0.5f, 0.25f), new Vector2(0.5f, 0.5f), new Vector2(0.75f, 0.5f), new Vector2(0.75f, 0.25f) }, uv.Take(4));
		Assert.Equal(8, RoadUVs.setUV(4, uv, RoadUVs.roadTypes.LANE_LINED, true, false, 0, 0.5f, 1, 4));
		Assert.Equal(new[] { new Vector2(0.1875f, 0.0625f), new Vector2(0.1875f, 0.125f), new Vector2(0.0625f, 0.125f) }, uv.Skip(4).Take(3));
		Assert.Equal(12, RoadUVs.setUV(8, uv, RoadUVs.roadTypes.LANE_NOLINES, false, true, -1));
		Assert.Equal(new[] { new Vector2(0.5f, 0f), new Vector2(0.25f, 0f), new Vector2(0.25f, 0.125f) }, uv.Skip(8).Take(3));
		Assert.Equal(12, RoadUVs.setUV(12, uv, RoadUVs.roadTypes.PLAIN));
		Assert.Equal(-1, RoadUVs.setUV(-1, uv, RoadUVs.roadTypes.PLAIN));

		int[] tris = new int[12];
		// setTri writes two triangles for the quad starting at vertex 4; passing true reverses the
		// winding, 4,5,6 and 4,6,7 instead of 4,6,5 and 4,7,6.
		Assert.Equal(6, RoadUVs.setTri(4, 0, tris));
		Assert.Equal(12, RoadUVs.setTri(4, 6, tris, true));
		Assert.Equal(new[] { 4, 6, 5, 4, 7, 6, 4, 5, 6, 4, 6, 7 }, tris);
		Assert.Equal(12, RoadUVs.setTri(0, 12, tris));

		// A flat triangle and one tilted 30 degrees share the positions zero and forward; the
		// tilted normal is (sin 30, cos 30, 0) = (0.5, 0.866, 0).
		Mesh mesh = new Mesh();
		float h = Mathf.Tan(30f * Mathf.Deg2Rad);
		mesh.vertices = new[] { Vector3.zero, Vector3.forward, Vector3.right, Vector3.zero, new Vector3(-1f, h, 0f), Vector3.forward };
		mesh.triangles = new[] { 0, 1, 2, 3, 4, 5 };
		// Within a 60 degree limit the shared positions get the bisecting normal at 15 degrees,
		// while vertex 2, used only by the flat face, stays up; at 20 degrees each face keeps its
		// own normal.
		NormalSolver.RecalculateNormals(mesh, 60f);
		Vector3 blend = new Vector3(Mathf.Sin(15f * Mathf.Deg2Rad), Mathf.Cos(15f * Mathf.Deg2Rad), 0f);
		Near(blend, mesh.normals[0]);
		Near(blend, mesh.normals[5]);
		Near(Vector3.up, mesh.normals[2]);
		NormalSolver.RecalculateNormals(mesh, 20f);
		Near(Vector3.up, mesh.normals[0]);
		Near(new Vector3(0.5f, Mathf.Sqrt(3f) / 2f, 0f), mesh.normals[3]);
	}
}
