/*
 * Builds and caches meshes covering a totalWidth by totalHeight grid with one triangle per cell,
 * each triangle's three vertices placed on the same point. Grids larger than the per-mesh cap are
 * split across several meshes. The cache is rebuilt only when the cell count changes or any cached
 * mesh has been destroyed.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	class Triangles
	{
		private static Mesh[] meshes;
		private static int currentTris;

		public Triangles() { }

		private static bool HasMeshes()
		{
			if (meshes == null) return false;
			for(var i = 0; i < meshes.Length;i++)
				if (null == meshes[i])
					return false;
			return true;
		}
		
		private static void Cleanup()
		{
			if (meshes == null) return;
			for(var i = 0; i < meshes.Length;i++)
				if (null != meshes[i])
				{
					Object.DestroyImmediate(meshes[i]);
					meshes[i] = null;
				}

			meshes = null;
		}
		
		private static Mesh[] GetMeshes(int totalWidth, int totalHeight)
		{
			if (HasMeshes() && currentTris == totalWidth*totalHeight)
				return meshes;

			// Each triangle takes three vertices, so a full mesh holds 64998.
			const int maxTrisPerCombinedMesh = 21666;
			int totalTris = totalWidth*totalHeight;
			currentTris = totalTris;
			int meshCount = Mathf.CeilToInt((1.0f*totalTris)/(1.0f*maxTrisPerCombinedMesh));

			meshes = new Mesh[meshCount];

			int i = 0;
			int triOffset = 0;

			// Example: 30000 cells give two meshes, one of 21666 triangles starting at index 0 and
			// one of 8334 starting at index 21666. Here triOffset indexes the mesh array, and i is
			// the first triangle of each mesh.
			while ( i < totalTris )
			{
				int meshTriCount = Mathf.FloorToInt ( Mathf.Clamp ( totalTris - i, 0, maxTrisPerCombinedMesh ) );

				meshes[triOffset] = GetMesh(meshTriCount, i, totalWidth, totalHeight);

				triOffset++;
				i += maxTrisPerCombinedMesh;
			}

			return meshes;
		}
		
		private static Mesh GetMesh(int triCount, int triOffset, int totalWidth, int totalHeight)
		{
			var mesh = new Mesh();

			mesh.hideFlags = HideFlags.DontSave;

			var vertices = new Vector3[triCount * 3];
			var uvs = new Vector2[triCount*3];
			var uv2s = new Vector2[triCount*3];
			var indices = new int[triCount*3];

			for (int j = 0; j < triCount; j++)
			{
				var i = j * 3;
				var n = triOffset + j;

				// n runs row by row. With width 4 and height 2, n 5 gives x 0.25 and y 0.5, which
				// places the point at (-0.5, 0, 1).
				var x = (Mathf.Floor((n % totalWidth) )) / totalWidth;
				var y = (Mathf.Floor(n / totalWidth)) / totalHeight;

				var position = new Vector3(x * 2 - 1, y * 2 - 1, 1.0f);

				vertices[i] = position;
				vertices[i + 1] = position;
				vertices[i + 2] = position;

				uvs[i] = new Vector2(0, 0);
				uvs[i + 1] = new Vector2(1, 0);
				uvs[i + 2] = new Vector2(0, 1);

				uv2s[i] = new Vector2(x, y);
				uv2s[i + 1] = new Vector2(x, y);
				uv2s[i + 2] = new Vector2(x, y);

				indices[i] = i;
				indices[i + 1] = i + 1;
				indices[i + 2] = i + 2;
			}

			mesh.vertices =vertices;
			mesh.triangles =indices;
			mesh.uv =uvs;
			mesh.uv2 =uv2s;

			return mesh;
		}
	}
}
