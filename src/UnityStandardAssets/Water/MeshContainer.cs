/*
 * Holds a mesh with working copies of its vertex and normal arrays, and Update writes any edits
 * back to the mesh.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public partial class MeshContainer
    {
        public Mesh mesh;
        public Vector3[] vertices;
        public Vector3[] normals;

        public MeshContainer(Mesh m)
        {
            mesh = m;
            vertices = m.vertices;
            normals = m.normals;
        }

        public void Update()
        {
            mesh.vertices = vertices;
            mesh.normals = normals;
        }
    }
}
