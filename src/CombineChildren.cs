using UnityEngine;
using System.Collections;
using System;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {

	/// This script combines child meshes into a single mesh.
	/// It is useful for optimization (e.g. combining all the
	/// children of a large object that doesn't move).
	/// However, it breaks skinning, so it shouldn't be used
	/// on objects that are animated in any way.
	
	/// Usage: Attach this script as a parent and it will
	/// combine all the child meshes it finds, one mesh per material.
	public bool generateTriangleStrips = true;
	
	/// <summary>
	/// Merges enabled child meshes into one mesh per material. The source renderers are disabled,
	/// not destroyed.
	/// </summary>
	void Start ()
	{
		MeshFilter[] filters  = GetComponentsInChildren<MeshFilter>();
		// World-to-local times each child's local-to-world puts vertices in this object's space,
		// so the merged mesh lines up here.
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();

		for (int i=0;i<filters.Length;i++) {
			MeshFilter filter = filters[i];
			Renderer curRenderer  = filters[i].GetComponent<Renderer>();
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance();
			instance.mesh = filter.sharedMesh;
			// Skips filters lacking an enabled renderer or a mesh. GetComponentsInChildren also
			// returns this object's own filter.
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
				instance.transform = myTransform * filter.transform.localToWorldMatrix;

				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++) {
					// Extra materials reuse the last submesh. Three materials on two submeshes
					// give indices 0, 1, 1.
					instance.subMeshIndex = Math.Min(m, instance.mesh.subMeshCount - 1);

					ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null) {
						objects.Add(instance);
					}
					else
					{
						objects = new ArrayList ();
						objects.Add(instance);
						materialToMesh.Add(materials[m], objects);
					}
				}

				curRenderer.enabled = false;
			}
		}

		foreach (DictionaryEntry de in materialToMesh) {
			ArrayList elements = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
			
			// A single material goes onto this object; otherwise each material gets its own child
			// object.
			if (materialToMesh.Count == 1) {
				if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));
				if (!GetComponent("MeshRenderer"))
					gameObject.AddComponent<MeshRenderer>();

				MeshFilter filter = (MeshFilter)GetComponent (typeof(MeshFilter));

				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);

				GetComponent<Renderer>().material = (Material)de.Key;
				GetComponent<Renderer>().enabled = true;
			}
			 else {

				GameObject go = new GameObject ("Combined mesh");
				go.transform.parent = transform;
				// Identity local transform, so vertices already in this object's space are not
				// transformed again.
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;

				go.AddComponent (typeof(MeshFilter));
				go.AddComponent<MeshRenderer> ();
				go.GetComponent<Renderer> ().material = (Material)de.Key;

				MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));

				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);

			}
		}
	}
}
