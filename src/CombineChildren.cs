/*
 * Merges the meshes of this object and its children into one mesh per shared material. It skips
 * this when the device reports under 513 MB of system memory and the object is not static. Each
 * enabled renderer's mesh is recorded with a transform into this object's local space, grouped by
 * material, and its renderer is disabled. Each group is then combined onto this object when there
 * is one material, or onto a new child otherwise.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren: MonoBehaviour {

	public bool generateTriangleStrips = true;

	private void Start(){
		if( SystemInfo.systemMemorySize < 513 && !gameObject.isStatic )
			return;
		Component[] filters= GetComponentsInChildren(typeof(MeshFilter));
		Matrix4x4 myTransform= transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();

		for (int i=0;i<filters.Length;i++){
			MeshFilter filter = (MeshFilter) filters[i];
			Renderer curRenderer = filters[i].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
				// Multiplying world-to-local by the child's local-to-world puts its vertices in
				// this object's space. The result lines up when drawn here or from an
				// identity-transform child.
				instance.transform = myTransform * filter.transform.localToWorldMatrix;

				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++){
					// Material slots past the mesh's submesh count reuse its last submesh. With 3
					// materials and 2 submeshes, slot 2 uses submesh 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);

					ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null){
						objects.Add (instance);
					}
					else
					{
						objects = new ArrayList ();
						objects.Add (instance);
						materialToMesh.Add(materials[m], objects);
					}
				}

				// Renderers that are already disabled or have no mesh are skipped and left
				// unchanged.
				curRenderer.enabled = false;
			}
		}

		foreach (DictionaryEntry de in materialToMesh){
			ArrayList elements = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));

			if (materialToMesh.Count==1) {
				if (GetComponent(typeof(MeshFilter))==null)
					gameObject.AddComponent(typeof(MeshFilter));
				if (!GetComponent("MeshRenderer"))
					gameObject.AddComponent("MeshRenderer");

				MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			} 
			else
			{
				GameObject go = new GameObject("Combined mesh");
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;
				MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}
		}
	}
}
