// Stand-in for Unity's Standard Assets MeshCombineUtility: joins mesh instances, each moved by
// its own transform, into one new mesh of triangle lists.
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

    /// <summary>
    /// Ignores generateStrips, which the Standard Assets script can honour with strips, and drops
    /// tangents, colors and second UVs, which that script copies.
    /// </summary>
    public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
    {
        List<Vector3> vertices = new List<Vector3>();
        List<Vector3> normals = new List<Vector3>();
        List<Vector2> uv = new List<Vector2>();
        List<int> triangles = new List<int>();
        foreach (MeshInstance combine in combines)
        {
            if (combine.mesh == null) continue;
            int offset = vertices.Count;
            foreach (Vector3 v in combine.mesh.vertices) vertices.Add(combine.transform.MultiplyPoint3x4(v));
            foreach (Vector3 n in combine.mesh.normals) normals.Add(combine.transform.MultiplyVector(n).normalized);
            uv.AddRange(combine.mesh.uv);
            foreach (int index in combine.mesh.GetTriangles(combine.subMeshIndex)) triangles.Add(index + offset);
        }
        Mesh mesh = new Mesh();
        mesh.name = "Combined Mesh";
        mesh.vertices = vertices.ToArray();
        mesh.normals = normals.ToArray();
        mesh.uv = uv.ToArray();
        mesh.triangles = triangles.ToArray();
        return mesh;
    }
}
