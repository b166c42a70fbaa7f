/*
 * Activates every object in ToShow, then deactivates every object in ToHide. This runs on Awake,
 * on Start or through ShowHide. Because hiding comes last, an object listed in both ends up
 * hidden.
 */
using UnityEngine;

public class ShowHideList : MonoBehaviour
{
    public GameObject[] ToShow;
    public GameObject[] ToHide;
    public bool ShowHideOnAwake;
    public bool ShowHideOnStart;

    void Awake()
    {
        if (ShowHideOnAwake)
        {
            Show(); Hide();
        }
    }

    void Start()
    {
        if (ShowHideOnStart)
        {
            Show(); Hide();
        }
    }

    public void ShowHide()
    {
        Show(); Hide();
    }

    void Show()
    {
        if (ToShow == null || ToShow.Length == 0) return;

        foreach (GameObject go in ToShow)
        {
            go.SetActive(true);
        }
    }

    void Hide()
    {
        if (ToHide == null || ToHide.Length == 0) return;
        foreach (GameObject go in ToHide)
        {
            go.SetActive(false);
        }
    }
}
