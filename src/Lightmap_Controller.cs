/*
 * Switches the scene between prebaked lighting variants, each set pairing a variant type with
 * lightmap textures, light probes and an optional skybox. A set is picked by index or by its type
 * name. Loading toggles variant-named objects under LightRoot, then, if both textures exist,
 * applies probes, textures and skybox to the global settings in that order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Lightmap_Controller : Singleton<Lightmap_Controller>, IDestroyable
{
    public bool BakeAO;
    [HideInInspector]
    public bool lightsOff;
    public GameObject LightRoot;
    [Header("Settings")]
    public bool BakeDirectional = true;
    public bool BakeFG = true;
    public int MaximumResolution = 1024;
    [Header("GI")]
    public float GIResolution = 0.5f;
    [Header("Baking")]
    public float BakedResolution = 16;
    public int FGRays = 256;
    [Header("Compositing")]
    public float IndirectIntensity = 1;
    public float BounceBoost = 1;
    public List<LightmapSet> Lightmaps = new List<LightmapSet>();


	/// <summary>
	/// Загружает Лайтмапы по имени
	/// </summary>
	/// <param name="name"></param>
	public void LoadLM(string name)
	{
		Debug.Log(Lightmaps.Count > 0 && name == Lightmaps[0].LightmapType.ToString());

		// FindIndex yields -1 when no set's type name equals name; Mathf.Max turns that into 0, so
		// an unknown name loads the first set instead of nothing.
		int i = Lightmaps.FindIndex(query => query.LightmapType.ToString() == name);
		if (Lightmaps.Count > 0)
		{
			i = Mathf.Max(i, 0);
			LoadLM(i);
		}
	}

    /// <summary>
    /// Загружает сет Лайтмап
    /// </summary>
    /// <param name="index"></param>
	public void LoadLM(int index)
	{
		if (index == -1)
		{
			return;
		}

		if (Lightmaps[index] == null)
		{
			return;
		}
		// Objects are toggled before the texture check, so a set without baked textures still
		// switches the visible variant objects before logging the error and returning.
		SetActive(LightRoot.transform, Lightmaps[index].LightmapType);
		var lightmapSet = Lightmaps[index];

		if (lightmapSet == null
		    || lightmapSet.IntensityLightmap == null
		    || lightmapSet.DirectionLightmap == null)
		{
			Debug.LogError("Bake Lightmap!");
			return;
		}

		LoadProbes(index);
		LoadTextures(index);
		SetSkybox(index);
	}

	public void LoadProbes(int index)
	{
        LightmapSettings.lightProbes = Lightmaps[index].Probes;
        if (LightmapSettings.lightProbes == null)
        {
            Dispather.GetInstance().Logger.WriteLog("Probes failed to load");
            return;
        }
    }
    /// <summary>
    /// Присваивает лайтмапы соотвествующему сету
    /// </summary>
    /// <param name="index"></param>
    private void LoadTextures(int index)
	{
		if (Lightmaps.Count < index)
		{
			return;
		}


		// Replaces the whole lightmap array with a single entry, intensity in the far slot and
		// direction in the near slot, so only lightmap index 0 exists afterwards.
		LightmapSettings.lightmaps = new LightmapData[1]
		{
			new LightmapData
			{
				lightmapFar = Lightmaps[index].IntensityLightmap,
				lightmapNear = Lightmaps[index].DirectionLightmap
			}
		};

	}

    /// <summary>
    /// Устанавливает скайбокс соотвествующему сету
    /// </summary>
    /// <param name="index"></param>
	public void SetSkybox(int index)
	{
		if (Lightmaps[index].Skybox != null)
            RenderSettings.skybox = Lightmaps[index].Skybox;
    }

    /// <summary>
    /// Включает / отключает объекты, имя которых совпадает с типом лайтмапы
    /// </summary>
    /// <param name="t"></param>
    /// <param name="type"></param>
    public void SetActive(Transform t, _LigtmapType type)
	{
		// Recursive walk: a child whose name equals any variant name is enabled only if it equals
		// type. For Night, a child named Day is disabled, Night is enabled and Lamp is left as it
		// is. Every child is descended into, disabled ones included.
		for (var i = 0; i < t.childCount; i++)
		{
			var child = t.GetChild(i).gameObject;
            bool isVariant = false;
            foreach(_LigtmapType item in Enum.GetValues(typeof(_LigtmapType)))
            {
                if (child.name == item.ToString()) isVariant = true;
            }
            if (isVariant) child.SetActive(child.name == type.ToString());
			if (t.GetChild(i).childCount > 0)
				SetActive(t.GetChild(i), type);
		}
	}
	public enum _LigtmapType
	{
		Regular,
		Emergency,
		Ambient,
		Morning,
		Day,
		Evening,
		Night
	}

	[Serializable]
	public class LightmapSet
	{
		public _LigtmapType LightmapType;
		public Material Skybox;
		public Texture2D IntensityLightmap;
		public Texture2D DirectionLightmap;
		public LightProbes Probes;
	}
}
