using System.Collections;
using Smooth.Pools;
using UnityEngine;

/// <summary>
/// Hands out pooled effects (Pools.Effects, prefabs under Resources/Effects named
/// Name_Count_Scale). The surface's physic material names the effect: a hit on "Concrete" takes
/// from the "Concrete_…" pool. Pooled effects live under this object, which stays across scenes
/// as the static pools do.
/// </summary>
public class EffectManager : Singleton<EffectManager>
{
	/// <summary>
	/// Seconds an effect stays out before it returns to its pool.
	/// </summary>
	public const float DefaultLifetime = 2f;

	/// <summary>
	/// Builds every effect pool and fills it to its count.
	/// </summary>
	public void PrewarmEffects()
	{
		Pool<GameObject>[] pools = Pools.Effects.EffectPools;
		for (int i = 0; i < pools.Length; i++)
		{
			pools[i].ForcePrewarm();
		}
	}

	public GameObject InstantiateEffect(PhysicMaterial material, Vector3 point, Vector3 normal, Transform parent)
	{
		return InstantiateEffect(material, point, normal, parent, DefaultLifetime);
	}

	/// <summary>
	/// Places the surface's effect at the point facing along the normal, under the parent (so it
	/// follows a moving target), and takes it back after the lifetime. A surface without a
	/// material uses the "Default" effect; a surface with no effect gets none.
	/// </summary>
	public GameObject InstantiateEffect(PhysicMaterial material, Vector3 point, Vector3 normal, Transform parent, float lifetime)
	{
		Pool<GameObject> pool = FindPool(material == null ? "Default" : material.name.Replace(" (Instance)", string.Empty));
		if (pool == null)
		{
			return null;
		}
		GameObject effect = pool.Borrow();
		effect.transform.SetParent(parent);
		effect.transform.position = point;
		if (normal != Vector3.zero)
		{
			effect.transform.rotation = Quaternion.LookRotation(normal);
		}
		effect.SetActive(true);
		StartCoroutine(ReleaseLater(pool, effect, lifetime));
		return effect;
	}

	private IEnumerator ReleaseLater(Pool<GameObject> pool, GameObject effect, float lifetime)
	{
		yield return new WaitForSeconds(lifetime);
		if (effect != null)
		{
			pool.Release(effect);
		}
	}

	/// <summary>
	/// The pool whose prefab name, without its _Count_Scale ending, is the surface name.
	/// </summary>
	private static Pool<GameObject> FindPool(string surface)
	{
		Pool<GameObject>[] pools = Pools.Effects.EffectPools;
		for (int i = 0; i < pools.Length; i++)
		{
			string name = pools[i].name;
			int end = name.LastIndexOf('_');
			end = end > 0 ? name.LastIndexOf('_', end - 1) : -1;
			if (end > 0 && name.Substring(0, end) == surface)
			{
				return pools[i];
			}
		}
		return null;
	}
}
