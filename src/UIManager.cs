/*
 * Switches the in-game panels in response to dispatcher signals. Pause hides the in-game and radar
 * UI, shows the Pause panel and sets the time scale to 0, while release reverses this with scale
 * 1. The settings signals swap the Pause panel for Settings and back. Awake registers these
 * listeners.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIManager : MonoBehaviour
{
    public GameObject Settings;
    public GameObject Statistics;
    public GameObject GameOver;
    public GameObject LevelComplete;
    public GameObject Pause;
    public GameObject EndGame;
    public GameObject InGameUI;
    public GameObject RadarUI;

    private void Awake()
    {
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.P_Pause, _PauseShow);
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.P_Release, _PauseHide);

        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.P_Settings, _SettingsShow);
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.P_Settings_Close, _SettingsHide);
    }

    /// <summary>
    /// Requires an Image on go and reads the Icon of Levels_Manager's current level.
    /// </summary>
    public static void SetSprite(GameObject go)
    {
        go.GetComponent<Image>().sprite = Singleton<Levels_Manager>.GetInstance().currentLevel.Icon; 
    }

    public void _PauseShow()
    {
        FreezeTime();
        InGameUI.SetActive(false);
        RadarUI.SetActive(false);
        Pause.SetActive(true);
    }    
    
    public void _PauseHide()
    {
        UnFreezeTime();
        InGameUI.SetActive(true);
        RadarUI.SetActive(true);
        Pause.SetActive(false);
    }

    public void _SettingsShow()
    {
        // Time scale is left untouched, so the game stays frozen while settings are open from
        // pause.
        Pause.SetActive(false);
        Settings.SetActive(true);
    }

    public void _SettingsHide()
    {
        Settings.SetActive(false);
        Pause.SetActive(true);
    }

    public void HideGameObject(GameObject toHide)
    {
        toHide.SetActive(false);
    }

    public void FreezeTime()
    {
        Singleton<TimeController>.GetInstance().SetTimeScale(0, true);
    }

    public void UnFreezeTime()
    {
        Singleton<TimeController>.GetInstance().SetTimeScale(1, true);
    }
}
