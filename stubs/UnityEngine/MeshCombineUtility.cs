// Stand-in for Unity's MeshCombineUtility (a helper script that shipped with the engine's standard assets):
// joins mesh instances into one mesh, each instance's vertices moved by its matrix.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
    public struct MeshInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }

    // Strips are not made: the triangles are joined as a plain list either way.
    public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
    {
        var verts = new List<Vector3>(); var normals = new List<Vector3>(); var uv = new List<Vector2>(); var tris = new List<int>();
        foreach (var c in combines)
        {
            if (c.mesh == null) continue;
            int offset = verts.Count;
            var m = c.mesh;
            foreach (var v in m.vertices) verts.Add(c.transform.MultiplyPoint(v));
            for (int i = 0; i < m.vertices.Length; i++)
            {
                normals.Add(i < m.normals.Length ? c.transform.MultiplyVector(m.normals[i]).normalized : Vector3.zero);
                uv.Add(i < m.uv.Length ? m.uv[i] : Vector2.zero);
            }
            if (c.subMeshIndex >= 0 && c.subMeshIndex < m.subMeshCount)
                foreach (var t in m.GetTriangles(c.subMeshIndex)) tris.Add(t + offset);
        }
        var mesh = new Mesh { name = "Combined Mesh" };
        mesh.vertices = verts.ToArray();
        mesh.normals = normals.ToArray();
        mesh.uv = uv.ToArray();
        mesh.triangles = tris.ToArray();
        return mesh;
    }
}
