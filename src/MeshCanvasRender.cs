/*
 * Draws a Mesh inside a UI canvas: OnPopulateMesh unrolls the mesh's triangle list into separate
 * UI vertices centered on the mesh bounds and scaled by lol. UpdateScale instead returns a copy of
 * the mesh scaled by Scale.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[ExecuteInEditMode]
public partial class MeshCanvasRender : Graphic 
{
	public Vector3 Scale;
	public Mesh mesh;
	public float lol;
	public int hoi;



	public MeshCanvasRender()
	{
		Scale = Vector3.one;
		
		lol = 1;
	}
	public  Mesh UpdateScale()
	{
		// Works on a clone, so the assigned mesh keeps its vertices and the caller gets a new
		// Mesh.
		Mesh m = Instantiate (mesh);
		
		Vector3[] newVerts = new Vector3[m.vertices.Length];
		
		Matrix4x4 matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, Scale);
		
		for (int i = 0; i < newVerts.Length; i++)
		{
			Vector3 vert = mesh.vertices [i];

			vert = matrix.MultiplyPoint3x4 (vert);

			newVerts [i] = vert;
		}

		m.vertices = newVerts;
		
		m.RecalculateBounds ();

		return m;
	}




	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear();
		
		Vector3[] vertices =mesh.vertices;

		int[] triangles = mesh.triangles;
		
		Vector3[] normals = mesh.normals;
		
		Vector2[] uv = mesh.uv;

		List<UIVertex> uiVertices = new List<UIVertex>(triangles.Length);

		// Reads the first hoi entries of the triangle list, so hoi must not exceed
		// triangles.Length; each entry becomes its own vertex, so shared corners are duplicated.
		for (int i = 0; i < hoi; i ++){
			
			UIVertex vb =new UIVertex();
			
			int vertIdx = triangles [i];
			
			vb.position = (vertices [vertIdx]- mesh.bounds.center) * lol;
			vb.uv0 = uv [vertIdx];
			vb.normal= normals [vertIdx];
			uiVertices.Add(vb);
			
			
			
			vh.AddVert (vb);
			// Every third vertex closes a triangle with the two before it; for example, i = 5 adds
			// 3, 4, 5.
			if (i % 3 == 2) vh.AddTriangle (i - 2, i - 1, i);
		}
	}

	protected override void Awake()
	{
		base.Awake();

		GetComponent<CanvasRenderer>().SetMaterial(material, null);
	}
}
