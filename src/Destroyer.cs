/*
 * On Awake, optionally destroys its own GameObject, and optionally marks it to survive scene
 * loads, together with every ancestor when recursively is set.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    public bool DestroyOnAwake = true;
    public bool DoNotDestroyOnLoad = false;
    public bool recursively = false;

    void Awake()
    {
        if (DestroyOnAwake)
        {
            Destroy(gameObject);
        }
        if (DoNotDestroyOnLoad)
        {
            DNDOL(transform);
        }
    }

    void DNDOL(Transform t)
    {
        if (t.parent != null && recursively)
        {
            DNDOL(t.parent);
        }
        DontDestroyOnLoad(t.gameObject);
    }

    /// <summary>
    /// This parameterless overload lets the object be destroyed by a message or event that calls it
    /// by name.
    /// </summary>
    void Destroy()
    {
        Destroy(gameObject);
    }
}
