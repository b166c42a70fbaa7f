/*
 * Awake reads saved settings and collectables from PlayerPrefs. It pushes the settings into the
 * player, the joystick and the sound manager, and hides tutorial objects for hints already marked
 * done. Collectables move between fields and prefs only through ReadCollectables and
 * WriteCollectables. ReadDone is false while Awake loads and true once it is finished.
 */
using UnityEngine;

//contains all the playerprefs for optimizing 
public class ProgressManager : MonoBehaviour
{

    //Save space
    public bool LeftJoystick;
    /// <summary>
    /// When one of these bools is true, Hide deactivates every object in the matching array.
    /// </summary>
    public GameObject[] LeftJoystickToHide;
    public bool RightJoystick;
    public GameObject[] RightJoystickToHide;
    public bool Sight;
    public GameObject[] SightToHide;
    public bool Reload;
    public GameObject[] ReloadToHide;

    /// <summary>
    /// These values apply when no saved key exists.
    /// </summary>
    public int Health = 3;
    public int Grenades;
    public int Medkits;

    ZDPlayer player;

    private static ProgressManager instance = null;
    public static ProgressManager Instance
    {
        get
        {
            // Falls back to a scene search if it is used before Awake has set the instance.
            if (instance == null)
            {
                instance = FindObjectOfType<ProgressManager>();
            }
            return instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        ReadDone = false;

        // The scene is expected to hold a ZDPlayer, which receives the saved sensitivity.
        player = FindObjectOfType<ZDPlayer>();

        instance = this;
        if (PlayerPrefs.HasKey("Sensitivity"))
        {
            Sensitivity = PlayerPrefs.GetFloat("Sensitivity");
            player.Sense = Sensitivity;
        }
        if (PlayerPrefs.HasKey("Accuracy"))
        {
            Accuracy = PlayerPrefs.GetFloat("Accuracy");
            joystick.accelerationMin = Accuracy;
        }
        if (PlayerPrefs.HasKey("SoundVolume"))
        {
            SoundVolume = PlayerPrefs.GetFloat("SoundVolume");
            SoundManager.SetVolumeSFX(SoundVolume);
        }
        if (PlayerPrefs.HasKey("MusicVolume"))
        {
            MusicVolume = PlayerPrefs.GetFloat("MusicVolume");
            SoundManager.SetVolumeMusic(MusicVolume);
        }
        if (PlayerPrefs.HasKey("LeftJoystick"))
        {
            // Flags are stored as ints; only 1 reads as true.
            LeftJoystick = PlayerPrefs.GetInt("LeftJoystick") == 1 ? true : false;
        }
        if (PlayerPrefs.HasKey("RightJoystick"))
        {
            RightJoystick = PlayerPrefs.GetInt("RightJoystick") == 1 ? true : false;
        }
        if (PlayerPrefs.HasKey("Sight"))
        {
            Sight = PlayerPrefs.GetInt("Sight") == 1 ? true : false;
        }
        if (PlayerPrefs.HasKey("Reload"))
        {
            Reload = PlayerPrefs.GetInt("Reload") == 1 ? true : false;
        }
        if (PlayerPrefs.HasKey("ShowJoysticks"))
        {
            ShowJoysticks = PlayerPrefs.GetInt("ShowJoysticks") == 1 ? true : false;
        }

        // Saved collectables load first. In an arena they are then overridden to 5 health and no
        // medkits or grenades, whatever was saved.
        ReadCollectables();
        if (Areas_manager.Instance.Arena)
        {
            Health = 5;
            Medkits = 0;
            Grenades = 0;
        }
        ReadDone = true;
        Hide();
    }

    public void ResetCollectables()
    {
        // Writes only to PlayerPrefs; the fields keep their values until ReadCollectables runs.
        PlayerPrefs.SetInt("Health", 5);
        PlayerPrefs.SetInt("Grenades", 0);
        PlayerPrefs.SetInt("Medkits", 0);
    }
    public void ReadCollectables()
    {
        if (PlayerPrefs.HasKey("Health"))
        {
            Health = PlayerPrefs.GetInt("Health");
        }
        if (PlayerPrefs.HasKey("Grenades"))
        {
            Grenades = PlayerPrefs.GetInt("Grenades");
        }
        if (PlayerPrefs.HasKey("Medkits"))
        {
            Medkits = PlayerPrefs.GetInt("Medkits");
        }
    }
    public void WriteCollectables()
    {
        PlayerPrefs.SetInt("Health", Health);
        PlayerPrefs.SetInt("Grenades", Grenades);
        PlayerPrefs.SetInt("Medkits", Medkits);
    }

    public float Sensitivity;
    public float Accuracy;
    public float SoundVolume;
    public float MusicVolume;
    /// <summary>
    /// Stays true when no ShowJoysticks key is saved.
    /// </summary>
    public bool ShowJoysticks = true;
    public Joystick joystick;

    public bool ReadDone;
    void Hide()
    {
        if (LeftJoystick)
        {
            HideTutorial(LeftJoystickToHide);
        }
        if (RightJoystick)
        {
            HideTutorial(RightJoystickToHide);
        }
        if (Sight)
        {
            HideTutorial(SightToHide);
        }
        if (Reload)
        {
            HideTutorial(ReloadToHide);
        }
    }

    /// <summary>
    /// Deactivates every object in the given array.
    /// </summary>
    void HideTutorial(GameObject[] array)
    {
        foreach (GameObject go in array)
        {
            go.SetActive(false);
        }
    }
}
