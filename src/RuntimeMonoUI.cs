/*
 * Base class for runtime UI windows. Create makes a GameObject, optionally parents it, adds the
 * window component and runs its Construct; RemoveAllWindows calls Destruct on each window it
 * finds.
 */
using UnityEngine;
using UnityEngine.UI;
using RalvoVel;

public abstract class RuntimeMonoUI : MonoBehaviour
{
    public static GameObject Create<T>(string objectName, Transform parent = null) where T : RuntimeMonoUI
    {
        var window = new GameObject(objectName);
        if (parent != null)
        {
            window.transform.SetParent(parent);
        }
        // Construct runs before the object is returned.
        window.AddComponent<T>().Construct();
        return window;
    }

    public static void RemoveAllWindows()
    {
        var allWindows = FindObjectsOfType<RuntimeMonoUI>();
        foreach (var w in allWindows)
            w.Destruct();
    }

    public abstract void Construct();

    public abstract void Destruct();
}
