using TMPro;
using UnityEngine;

public class VersionInfo : MonoBehaviour
{
    /// <summary>
    /// Static, so the version shows only on the first Start per session; later instances clear the
    /// text.
    /// </summary>
    private static bool FirstRun = false;

    public TextMeshProUGUI version;
    void Start()
    {
        if (FirstRun)
        {
            version.text = string.Empty;
            return;
        }

        FirstRun = true;
        version.text = Application.version;
    }
}
