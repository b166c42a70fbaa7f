using UnityEngine;
using UnityEngine.UI;

//used for the level select menu selecting the starter button
public class MenuLevelCheck : MonoBehaviour {

    public Button LevelButton;
    public string LevelName;

    public GameObject Lock;

    /// <summary>
    /// Checked on every enable so that unlocks made since the last visit show up. A level is open
    /// only when its key holds exactly 1, and a missing key counts as locked.
    /// </summary>
    void OnEnable()
    {
        if (PlayerPrefs.GetInt(LevelName) != 1)
        {
            LevelButton.interactable = false;
            Lock.SetActive(true);
        }
        else {
            LevelButton.interactable = true;
            Lock.SetActive(false);
        }
    }
}
