/*
 * Combines many meshes into one skinned mesh on this object. It takes MeshFilters from the
 * assigned array, or from all children when the array is empty, and copies their vertices,
 * normals, UVs and triangles into single arrays. Each source transform becomes a bone that carries
 * its own vertices at full weight. The source MeshRenderers are disabled, this object's
 * MeshRenderer is replaced by a SkinnedMeshRenderer, and the first filter's material is used
 * unless one was assigned.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour {
    public MeshFilter[] meshFilters;
    public Material material;

    // Use this for initialization
    void Start () {
        // An empty array triggers auto-collection; GetComponentsInChildren also includes this
        // object itself.
        if (meshFilters.Length == 0)
        {
            Component[] comps = GetComponentsInChildren(typeof(MeshFilter));
            meshFilters = new MeshFilter[comps.Length];
            int idx = 0;
            foreach (Component c in comps)
                meshFilters[idx++] = c as MeshFilter;
        }

        // The first pass only sizes the combined arrays.
        int numVertices = 0;
        int numNormals = 0;
        int numTriangles = 0;
        int numUVs = 0;

        foreach (MeshFilter m in meshFilters)
        {
            numVertices += m.mesh.vertices.Length;
            numNormals += m.mesh.normals.Length;
            numTriangles += m.mesh.triangles.Length;
            numUVs += m.mesh.uv.Length;

            if (material == null)
            {
                material = m.gameObject.renderer.material;
            }
        }

        Vector3[] vertices = new Vector3[numVertices];
        Vector3[] normals = new Vector3[numNormals];
        Transform[] bones = new Transform[meshFilters.Length];
        Matrix4x4[] bindPoses = new Matrix4x4[meshFilters.Length];
        BoneWeight[] weights = new BoneWeight[numVertices];
        int[] indices = new int[numTriangles];
        Vector2[] uv = new Vector2[numUVs];

        int verticesOffset = 0;
        int normalsOffset = 0;
        int indicesOffset = 0;
        int uvOffset = 0;

        int meshIdx = 0;
        foreach (MeshFilter m in meshFilters)
        {
            // triangles
            foreach (int f in m.mesh.triangles)
            {
                // Indices shift by the number of vertices already copied. If the first mesh had 24
                // vertices, index 0 of the second mesh becomes 24.
                indices[indicesOffset++] = f + verticesOffset;
            }

            // bones
            bones[meshIdx] = m.transform;
            // An identity bind pose leaves vertices in the source mesh's local space, so the
            // bone's current transform places them.
            bindPoses[meshIdx] = Matrix4x4.identity;          

            // vertices
            foreach (Vector3 v in m.mesh.vertices)
            {
                // Every vertex belongs fully to bone meshIdx, its own source transform, so moving
                // that child moves its part of the merged mesh.
                weights[verticesOffset].weight0 = 1;
                weights[verticesOffset].boneIndex0 = meshIdx;

                vertices[verticesOffset++] = v;
            }

            foreach (Vector3 n in m.mesh.normals)
            {
                normals[normalsOffset++] = n;
            }

            foreach (Vector2 u in m.mesh.uv)
            {
                uv[uvOffset++] = u;
            }
            
            meshIdx++;

            // Hides the source so only the merged mesh is drawn; the source objects themselves
            // remain.
            MeshRenderer renderer = m.gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
            if (renderer)
            {
                renderer.enabled = false;
            }
        }
        
        Mesh finalMesh = new Mesh();
        finalMesh.name = gameObject.name;

        finalMesh.vertices = vertices;
        finalMesh.normals = normals;
        finalMesh.boneWeights = weights;
        finalMesh.uv = uv;
        finalMesh.triangles = indices;
        finalMesh.bindposes = bindPoses;
        
        // A GameObject holds one renderer, so this object's own MeshRenderer, hidden above, gives
        // way to the skinned one.
        if (renderer is MeshRenderer)
            DestroyImmediate(renderer);
        SkinnedMeshRenderer skinnedMeshRenderer = gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
        skinnedMeshRenderer.sharedMesh = finalMesh;
        skinnedMeshRenderer.bones = bones;
    
        // Set through the renderer property, which now returns the added SkinnedMeshRenderer.
        renderer.material = material;
    }
}
