using UnityEngine;

/// <summary>
/// The one loader of the game, shown over everything through RuntimeUIManager.
/// </summary>
public class PlayServices : Singleton<PlayServices>
{
    const string LoaderOwner = "PlayServices";

    /// <summary>
    /// Shows the loader with the reason after the "Loading" text.
    /// </summary>
    public void ShowLoader(string reason)
    {
        Debug.Log("Loader: " + reason);
        Singleton<RuntimeUIManager>.GetInstance().BuildLoader(LoaderOwner, " " + reason);
    }

    /// <summary>
    /// Shows the loader with a progress from 0 to 1 as a percentage.
    /// </summary>
    public void ShowLoader(float progress)
    {
        Singleton<RuntimeUIManager>.GetInstance().BuildLoader(LoaderOwner, " " + Mathf.RoundToInt(Mathf.Clamp01(progress) * 100) + "%");
    }

    public void HideLoader()
    {
        Singleton<RuntimeUIManager>.GetInstance().DestroyLoader(LoaderOwner);
    }
}
