/*
 * Captures each distinct material used by mesh and skinned mesh renderers in the scene, ordered by
 * current render queue, then rewrites their queues so that list order becomes draw order. Load
 * rebuilds and sorts the list. Set then gives each material its shader's queue plus its list
 * index, so reordering the list by hand between the two calls changes the result.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialQueque : MonoBehaviour 
{

	[System.Serializable]
	public class qMaterial
	{
		public Material material;
		public int queque;
	}

	public List<qMaterial> List;



	public void Load () 
	{
		List.Clear ();

		List<Material> materials = new List<Material>();

		MeshRenderer[] mrenderers = GameObject.FindObjectsOfType<MeshRenderer>();
		SkinnedMeshRenderer[] srenderers = GameObject.FindObjectsOfType<SkinnedMeshRenderer>();

		foreach (MeshRenderer m in mrenderers)
		{
			materials.AddRange( m.sharedMaterials );
		}

		foreach (SkinnedMeshRenderer s in srenderers)
		{
			materials.AddRange( s.sharedMaterials );
		}

		Utils.RemoveDuplicates<Material>(ref materials);

		foreach (Material material in materials)
		{
			qMaterial qm = new qMaterial();
			qm.material = material;
			qm.queque = material.renderQueue;

			List.Add( qm );
		}

		List.Sort(delegate(qMaterial x, qMaterial y) 
		{
			return x.queque.CompareTo(y.queque);
		});
	}

	public void Set ()
	{
		for (int i = 0; i < List.Count; i++)
		{
			// For example, two materials on a shader with queue 2000 at indices 0 and 1 get 2000
			// and 2001; the stored queque value is not used here.
			List[i].material.renderQueue = List[i].material.shader.renderQueue + i;
		}
	}
}
