/*
 * On Awake, goes fullscreen at half the current size, e.g. 1920x1080 becomes 960x540, and sets 4x
 * antialiasing.
 */
using UnityEngine;

public class SetResolution : MonoBehaviour
{
    private void Awake()
    {
        Screen.SetResolution(Screen.width / 2, Screen.height / 2, true);
        QualitySettings.antiAliasing = 4;
    }
}
