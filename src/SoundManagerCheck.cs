using UnityEngine;

//enables the bundled soundmanager if none is present
public class SoundManagerCheck : MonoBehaviour {

    /// <summary>
    /// Turns on the first child, which holds a sound manager, only when no SoundManager exists in
    /// the scene.
    /// </summary>
    void Awake()
    {
        if (FindObjectOfType<SoundManager>() == null)
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }
}
