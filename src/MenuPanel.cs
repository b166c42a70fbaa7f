/*
 * Main-menu controls. Loading a level passes a scene name to the LoadLevel component, activates
 * its object and hides this panel. Continue is enabled only when PlayerPrefs holds a LastPlayed
 * scene other than the main menu. The other methods open, close or toggle the level and arena
 * selection panels and the two leaderboards. Each select button stays disabled while its panel is
 * open.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPanel : MonoBehaviour {

    public LoadLevel Loader;

    public GameObject LevelSelectPanel;
    public GameObject ArenaSelectPanel;

    public GameObject ArenaTop;
    public GameObject PlayersTop;

    public Button LevelSelectButton;
    public Button ArenaSelectButton;
    public Button Continue;

    void Start()
    {
        // GetString returns an empty string for a missing key, so an empty value also means there
        // is no saved scene.
        if (PlayerPrefs.GetString("LastPlayed").Length > 0 && PlayerPrefs.GetString("LastPlayed") != "_MainMenu")
        {
            Continue.interactable = true;
        }
        else {
            Continue.interactable = false;
        }
    }

    public void LoadLastLevel()
    {
        Loader.Level = PlayerPrefs.GetString("LastPlayed");
        // Level is set before the object is activated because LoadLevel reads it in its Start
        // coroutine.
        Loader.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    public void Loadlevel(string Levelname)
    {
        Loader.Level = Levelname;
        Loader.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void LevelSelect()
    {
        // Toggles the panel; the button state always mirrors it, disabled while the panel is
        // shown.
        if (!LevelSelectPanel.activeSelf)
        {
            LevelSelectPanel.SetActive(true);
            LevelSelectButton.interactable = false;
        }
        else {
            LevelSelectPanel.SetActive(false);
            LevelSelectButton.interactable = true;
        }
    }

    public void ArenaSelect()
    {
        if (!ArenaSelectPanel.activeSelf)
        {
            ArenaSelectPanel.SetActive(true);
            ArenaSelectButton.interactable = false;
        }
        else {
            ArenaSelectPanel.SetActive(false);
            ArenaSelectButton.interactable = true;
        }
    }

    public void ArenaSelectShow(){
        ArenaSelectPanel.SetActive(true);
        ArenaSelectButton.interactable = false;
    }
    public void ArenaSelectHide(){
        ArenaSelectPanel.SetActive(false);
        ArenaSelectButton.interactable = true;
    }

    public void LevelSelectShow(){
        LevelSelectPanel.SetActive(true);
        LevelSelectButton.interactable = false;
    }
    public void LevelSelectHide(){
        LevelSelectPanel.SetActive(false);
        LevelSelectButton.interactable = true;
    }
    
    public void ArenaTopShow(){
        ArenaTop.SetActive(true);
    }
    public void ArenaTopHide(){
        ArenaTop.SetActive(false);
    }

    public void PlayersTopShow(){
        PlayersTop.SetActive(true);
    }
    public void PlayersTopHide(){
        PlayersTop.SetActive(false);
    }

    /// <summary>
    /// Sets the unlock flag to 1 for the four scenes; MenuLevelCheck enables a level button only
    /// when its key holds 1.
    /// </summary>
    public void UnlockAllLevels()
    {
        PlayerPrefs.SetInt("_Level1", 1);
        PlayerPrefs.SetInt("_Level2", 1);
        PlayerPrefs.SetInt("_Arena1", 1);
        PlayerPrefs.SetInt("_Arena2", 1);
    }
}
