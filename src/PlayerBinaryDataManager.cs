/*
 * Keeps the player's settings, weapon attachments, profile and level progress in one key-value
 * dictionary, read from a serialized "Data" file on first use and written back on demand. The
 * nested SettingsData, WeaponsData and PlayerData classes put typed properties over GetBinaryValue
 * and SetBinaryValue, using enum member names as keys. The settings and profile setters also raise
 * UpdateData or UpdatePlayer. Writes only mark the store dirty, so SaveBinaryPrefs must run to
 * persist them; LastLevelID and SetLevelData save at once. When no saved file exists, values are
 * migrated once from PlayerDataManager.
 */
using UnityEngine;
using System;

public static class PlayerBinaryDataManager
{
    public static class SettingsData
    {

        /// <summary>
        /// Stored keys come from ToString on these members, e.g. "QualityLevel", so renaming a
        /// member changes its key and leaves values saved under the old name unread.
        /// </summary>
        public enum Keys
        {
            QualityLevel,
            AA,
            MusicLevel,
            SoundLevel,
            SensitivityLevel,
            Smooth,
            AutoFire,
            Radar,
            Tutorial,

        }
        /// <summary>
        /// Raised after each settings write so listeners can react; the null check skips the call
        /// when nobody has subscribed.
        /// </summary>
        static void UpdateDataAction()
        {
            if (PlayerBinaryDataManager.UpdateData != null)
                PlayerBinaryDataManager.UpdateData();
        }

        public static int QualityLevel
        {
            get
            {
                // A missing key returns -1 rather than a level, so readers can tell that no
                // quality level has been stored yet.
                return PlayerBinaryDataManager.GetBinaryValue(Keys.QualityLevel.ToString(), -1);
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.QualityLevel.ToString(), value);
                UpdateDataAction();
            }
        }

        public static bool AA
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.AA.ToString(), false);
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.AA.ToString(), value);
                UpdateDataAction();
            }
        }

        public static float MusicLevel
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.MusicLevel.ToString(), -15f);
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.MusicLevel.ToString(), value);
                UpdateDataAction();
            }
        }

        public static float SoundLevel
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.SoundLevel.ToString(), -3f);
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.SoundLevel.ToString(), value);
                UpdateDataAction();
            }
        }

        public static float SensitivityLevel
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.SensitivityLevel.ToString(), .5f);
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.SensitivityLevel.ToString(), value);
                UpdateDataAction();
            }
        }

        public static bool AutoFire
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.AutoFire.ToString(), true);
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.AutoFire.ToString(), value);
                UpdateDataAction();
            }
        }

        public static bool Radar
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.Radar.ToString(), true);
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.Radar.ToString(), value);
                UpdateDataAction();
            }
        }
        public static bool Tutorial
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.Tutorial.ToString(), true);
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.Tutorial.ToString(), value);
                UpdateDataAction();
            }
        }

        /// <summary>
        /// Derived only from the local clock's month and day, so it is neither stored nor settable.
        /// </summary>
        public static bool Haloween
        {
            get
            {
                return (DateTime.Now.Month == 10 && DateTime.Now.Day >= 24);
            }
        }

        public static bool Christmas
        {
            get
            {
                // The window crosses the turn of the year, so it joins a test on the last month
                // with a test on the first month.
                return ((DateTime.Now.Month == 12 && DateTime.Now.Day >= 18) || (DateTime.Now.Month == 1 && DateTime.Now.Day <= 7));
            }
        }
    }

    /// <summary>
    /// Unlike the other two groups, none of these setters raises an update event.
    /// </summary>
    public static class WeaponsData
    {

        public enum Keys
        {
            LightWeapon,
            HeavyWeapon,
            _Sight,
            _Laser,
            _GreandeLauncher,
            _Silencer,
            _isPurchased,
            Grenades,
            Medkits

        }


        public static string LightWeapon
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.LightWeapon.ToString(), "defaultLightWeapon");
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.LightWeapon.ToString(), value);
            }
        }

        public static string HeavyWeapon
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.HeavyWeapon.ToString(), "defaultHeavyWeapon");
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.HeavyWeapon.ToString(), value);
            }
        }

        /// <summary>
        /// Returns -999 whenever Shop.CheckIAP(id) is false, whatever is stored. Otherwise it reads
        /// key id + "_Sight" (e.g. id "rifle" reads "rifle_Sight") and returns -999 if that key is
        /// absent.
        /// </summary>
        public static int GetSight(string id)
        {
            if (!Singleton<Dispather>.GetInstance().Shop.CheckIAP(id))
                return -999;

            return PlayerBinaryDataManager.GetBinaryValue(id.ToString() + Keys._Sight.ToString(), -999);
        }
        /// <summary>
        /// Writes without any shop check; the check applies only on read, so a stored value shows
        /// up once CheckIAP passes.
        /// </summary>
        public static void SetSight(string id, int value)
        {
            PlayerBinaryDataManager.SetBinaryValue(id.ToString() + Keys._Sight.ToString(), value);
        }

        /// <summary>
        /// Gated on the silencer attachment's own IAP id, not on the weapon id, so one check covers
        /// every weapon; the laser and grenade launcher getters below follow the same pattern.
        /// </summary>
        public static bool GetSilencer(string id)
        {
            if (!Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.attachment_silencer.ToString()))
                return false;

            return PlayerBinaryDataManager.GetBinaryValue(id.ToString() + Keys._Silencer.ToString(), false);
        }
        public static void SetSilencer(string id, bool value)
        {
            PlayerBinaryDataManager.SetBinaryValue(id.ToString() + Keys._Silencer.ToString(), value);
        }

        public static bool GetLaser(string id)
        {
            if (!Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.attachment_laser_pointer.ToString()))
                return false;

            return PlayerBinaryDataManager.GetBinaryValue(id.ToString() + Keys._Laser.ToString(), false);
        }
        public static void SetLaser(string id, bool value)
        {
            PlayerBinaryDataManager.SetBinaryValue(id.ToString() + Keys._Laser.ToString(), value);
        }

        public static bool GetGrenadeLaucher(string id)
        {
            if (!Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.attachment_grenade_launcher.ToString()))
                return false;

            return PlayerBinaryDataManager.GetBinaryValue(id.ToString() + Keys._GreandeLauncher.ToString(), false);
        }
        public static void SetGrenadeLaucher(string id, bool value)
        {
            Debug.Log(id + " " + value);
            PlayerBinaryDataManager.SetBinaryValue(id.ToString() + Keys._GreandeLauncher.ToString(), value);
        }

        /// <summary>
        /// Has no shop check, unlike the attachment getters, so the stored flag is returned as is.
        /// </summary>
        public static bool GetOfflinePurchase(string id)
        {
            return PlayerBinaryDataManager.GetBinaryValue(id.ToString() + Keys._isPurchased.ToString(), false);
        }
        public static void SetOfflinePurchase(string id, bool value)
        {
            PlayerBinaryDataManager.SetBinaryValue(id.ToString() + Keys._isPurchased.ToString(), value);
        }


        public static int Grenades
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.Grenades.ToString(), 0);
            }
            set
            {
                // Counts are clamped to 0..5 on write, e.g. setting 7 stores 5 and setting -2
                // stores 0; the getter returns whatever is stored.
                PlayerBinaryDataManager.SetBinaryValue(Keys.Grenades.ToString(), Mathf.Clamp(value, 0, 5));
            }
        }

        public static int Medkits
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.Medkits.ToString(), 0);
            }
            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.Medkits.ToString(), Mathf.Clamp(value, 0, 5));
            }
        }

    }

    public static class PlayerData
    {

        public enum Keys
        {
            GlovesColor,
            Name,
            XP,
            Arena,
            LastSoundtrack,
            ID,
            Pass,
            UserName,
            AutoLogin
        }

        /// <summary>
        /// Same pattern as UpdateDataAction, raised after each profile write.
        /// </summary>
        static void UpdatePlayerAction()
        {
            if (PlayerBinaryDataManager.UpdatePlayer != null)
                PlayerBinaryDataManager.UpdatePlayer();
        }

        public static string GlovesColor
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.GlovesColor.ToString(), "128000000");
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.GlovesColor.ToString(), value);
                UpdatePlayerAction();
            }
        }

        public static string PlayerName
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.Name.ToString(), string.Empty);
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.Name.ToString(), value);
                UpdatePlayerAction();
            }
        }
        public static string UserName
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.UserName.ToString(), string.Empty);
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.UserName.ToString(), value);
                UpdatePlayerAction();
            }
        }

        public static string PlayerID
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.ID.ToString(), string.Empty);
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.ID.ToString(), value);
                UpdatePlayerAction();
            }
        }

        public static string PlayerPass
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.Pass.ToString(), string.Empty);
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.Pass.ToString(), value);
                UpdatePlayerAction();
            }
        }

        public static bool AutoLogin
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.AutoLogin.ToString(), false);
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.AutoLogin.ToString(), value);
                UpdatePlayerAction();
            }
        }
        public static int XP
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.XP.ToString(), 0);
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.XP.ToString(), value);
                UpdatePlayerAction();
            }
        }

        public static int Arena
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.Arena.ToString(), 0);
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.Arena.ToString(), value);
                UpdatePlayerAction();
            }
        }

        public static int LastSoundtrack
        {
            get
            {
                return PlayerBinaryDataManager.GetBinaryValue(Keys.LastSoundtrack.ToString(), 0);
            }

            set
            {
                PlayerBinaryDataManager.SetBinaryValue(Keys.LastSoundtrack.ToString(), value);
                UpdatePlayerAction();
            }
        }
    }


    /// <summary>
    /// Raised by the SettingsData and PlayerData setters respectively. These are plain delegate
    /// fields, so assigning with = instead of += replaces every earlier subscriber.
    /// </summary>
    public static System.Action UpdateData;
    public static System.Action UpdatePlayer;
    public static System.Action UpdateByteData;
    public static System.Action OnLevelChanged;

    /// <summary>
    /// Loading first ensures Prefs exists before it is cleared. Forcing isDirty makes the empty
    /// dictionary overwrite the saved file even when nothing else changed.
    /// </summary>
    public static void ClearAllData()
    {
        LoadBinaryPrefs();
        Prefs.PrefsDictionary.Clear();
        isDirty = true;
        SaveBinaryPrefs();
    }

    /// <summary>
    /// Reads through the cached dictionary, loading it on first use. A stored value passes through
    /// Convert.ChangeType, e.g. an int 3 read as float yields 3f. A value that cannot be converted
    /// throws instead of returning the default, which is used only when the key is absent.
    /// </summary>
    public static T GetBinaryValue<T>(string Key, T defautlValue)
    {
        LoadBinaryPrefs();
        return Prefs.PrefsDictionary.ContainsKey(Key) ?
            (T)Convert.ChangeType(Prefs.PrefsDictionary[Key], typeof(T))
            : defautlValue;
    }

    /// <summary>
    /// Adds or replaces the entry and marks the store dirty, but writes nothing to disk; the change
    /// is kept only if SaveBinaryPrefs runs afterwards.
    /// </summary>
    public static void SetBinaryValue(string Key, object Value)
    {
        LoadBinaryPrefs();
        if (Prefs.PrefsDictionary.ContainsKey(Key))
        {
            Prefs.PrefsDictionary[Key] = Value;
        }
        else
        {
            Prefs.PrefsDictionary.Add(Key, Value);
        }

        isDirty = true;
    }


    public static Action UpdateUI = null;

    /// <summary>
    /// The setter saves at once, and because a save writes the whole dictionary, it also flushes
    /// any other pending writes.
    /// </summary>
    public static string LastLevelID
    {
        get
        {
            return GetBinaryValue("LastLevel", string.Empty);
        }

        set
        {
            SetBinaryValue("LastLevel", value);
            SaveBinaryPrefs();
        }
    }

    /// <summary>
    /// The in-memory store shared by all accessors; it stays null until the first read or write
    /// loads it.
    /// </summary>
    public static BinaryPlayerPrefs Prefs;
    /// <summary>
    /// Set by every write and cleared after a save, so SaveBinaryPrefs skips the disk when nothing
    /// has changed.
    /// </summary>
    static bool isDirty;

    /// <summary>
    /// Loads once per run: after Prefs is assigned, later calls return at once. The file name and
    /// flag passed here match those in SavePrefsInternal, so a save is read back by the next load.
    /// </summary>
    static void LoadBinaryPrefs()
    {
        if (Prefs != null)
            return;

        var loadedPrefs = BinarySerializer.DeserializeUserData("Data", false) as BinaryPlayerPrefs;
        if (loadedPrefs == null)
        {
            // Prefs must be assigned before ConvertPrefs runs, because every setter it calls
            // re-enters LoadBinaryPrefs. With Prefs still null, that call would start the load and
            // migration again from inside itself.
            Prefs = new BinaryPlayerPrefs();
            ConvertPrefs();
        }
        else
            Prefs = loadedPrefs;
    }

    /// <summary>
    /// Writes the whole dictionary, not only the changed keys, and only when isDirty is set.
    /// </summary>
    public static void SaveBinaryPrefs()
    {
        if (!isDirty)
            return;
        SavePrefsInternal();
        isDirty = false;
    }

    private static void SavePrefsInternal()
    {
        BinarySerializer.SerializeToUserData(Prefs, "Data", false);
    }


    /// <summary>
    /// Copies each old PlayerDataManager value through the typed setters, so the settings and
    /// profile listeners fire once per copied field during migration.
    /// </summary>
    static void ConvertPrefs()
    {
        PlayerBinaryDataManager.SettingsData.QualityLevel = PlayerDataManager.QualityLevel;
        PlayerBinaryDataManager.SettingsData.AA = PlayerDataManager.AA;
        PlayerBinaryDataManager.SettingsData.MusicLevel = PlayerDataManager.MusicLevel;
        PlayerBinaryDataManager.SettingsData.SoundLevel = PlayerDataManager.SoundLevel;
        PlayerBinaryDataManager.SettingsData.SensitivityLevel = PlayerDataManager.SensitivityLevel;
        PlayerBinaryDataManager.SettingsData.AutoFire = PlayerDataManager.AutoFire;
        PlayerBinaryDataManager.SettingsData.Radar = PlayerDataManager.Radar;
        PlayerBinaryDataManager.SettingsData.Tutorial = PlayerDataManager.Tutorial;

        PlayerBinaryDataManager.WeaponsData.LightWeapon = PlayerDataManager.LightWeapon;
        PlayerBinaryDataManager.WeaponsData.HeavyWeapon = PlayerDataManager.HeavyWeapon;


        PlayerBinaryDataManager.PlayerData.PlayerName = PlayerDataManager.PlayerName;
        PlayerBinaryDataManager.PlayerData.XP = PlayerDataManager.XP;
        PlayerBinaryDataManager.PlayerData.Arena = PlayerDataManager.Arena;
        PlayerBinaryDataManager.PlayerData.LastSoundtrack = PlayerDataManager.LastSountrack;

        // Attachment and purchase flags are copied for every IAPid member, using its name as the
        // weapon id, e.g. member X gives keys X_Sight, X_Silencer, X_Laser and X_isPurchased.
        foreach (IAPid id in Enum.GetValues(typeof(IAPid)))
        {
            PlayerBinaryDataManager.WeaponsData.SetSight(id.ToString(), PlayerDataManager.GetScope(id.ToString()));
            PlayerBinaryDataManager.WeaponsData.SetSilencer(id.ToString(), PlayerDataManager.GetSilencer(id.ToString()));
            PlayerBinaryDataManager.WeaponsData.SetGrenadeLaucher(id.ToString(), PlayerDataManager.GetGrenadeLaucher(id.ToString()));
            PlayerBinaryDataManager.WeaponsData.SetLaser(id.ToString(), PlayerDataManager.GetLaser(id.ToString()));
            PlayerBinaryDataManager.WeaponsData.SetOfflinePurchase(id.ToString(), PlayerDataManager.GetOfflinePurchase(id.ToString()));
        }

        // The old prefs are erased only after the new store has been saved.
        SaveBinaryPrefs();
        PlayerDataManager.Exterminatus();
    }

    /// <summary>
    /// A level with no stored entry reads as 0 stars and not completed. The level ID itself is the
    /// key, so it must differ from every other key in this store, such as the enum member names or
    /// "LastLevel".
    /// </summary>
    public static LevelData GetLevelData(string ID)
    {
        LevelData defaultData = new LevelData();
        defaultData.Stars = 0;
        defaultData.isCompleted = false;

        return PlayerBinaryDataManager.GetBinaryValue(ID, defaultData);
    }

    /// <summary>
    /// Saves immediately, which also flushes any other pending writes.
    /// </summary>
    public static void SetLevelData(string ID, LevelData data)
    {
        PlayerBinaryDataManager.SetBinaryValue(ID, data);
        SaveBinaryPrefs();
    }

    public static Action OnCheating;
}
