/*
 * Only the first instance to start shows Application.version. Later instances clear their text,
 * since the static flag stays set for the rest of the run.
 */
using TMPro;
using UnityEngine;

public class VersionInfo : MonoBehaviour
{
    private static bool VersionShown = false;

    public TextMeshProUGUI version;
    void Start()
    {
        if (VersionShown)
        {
            version.text = string.Empty;
            return;
        }

        VersionShown = true;
        version.text = Application.version;
    }
}
