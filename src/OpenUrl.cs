/*
 * Opens the address held in url through Application.OpenURL when openURL is called.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour
{
    public void openURL()
    {
        Application.OpenURL(this.url);
    }

    public string url;
}
