/*
 * Static read-only accessors over PlayerPrefs: each property or getter looks up one key and
 * returns a fallback value when the key is missing. Booleans are stored as ints, and only a stored
 * 1 reads as true. Per-weapon values use the weapon id plus a suffix as the key. Exterminatus
 * deletes every PlayerPrefs key and writes the change to disk.
 */
using UnityEngine;

/// <summary>
/// The old save data over PlayerPrefs, read once by PlayerBinaryDataManager.ConvertPrefs to move
/// it into the binary save; the defaults are those of the binary save.
/// </summary>
public static class PlayerDataManager
{
    public static int QualityLevel
    {
        // A missing key gives -1, meaning no stored level; GraphicsOptimizer.Set then picks a
        // quality level by the device's memory.
        get { return PlayerPrefs.GetInt("QualityLevel", -1); }
    }

    public static bool AA
    {
        get { return GetBool("AA", false); }
    }

    public static float MusicLevel
    {
        get { return PlayerPrefs.GetFloat("MusicLevel", -15f); }
    }

    public static float SoundLevel
    {
        get { return PlayerPrefs.GetFloat("SoundLevel", -3f); }
    }

    public static float SensitivityLevel
    {
        get { return PlayerPrefs.GetFloat("SensitivityLevel", .5f); }
    }

    public static bool AutoFire
    {
        get { return GetBool("AutoFire", true); }
    }

    public static bool Radar
    {
        get { return GetBool("Radar", true); }
    }

    public static bool Tutorial
    {
        get { return GetBool("Tutorial", true); }
    }

    public static string LightWeapon
    {
        get { return PlayerPrefs.GetString("LightWeapon", "defaultLightWeapon"); }
    }

    public static string HeavyWeapon
    {
        get { return PlayerPrefs.GetString("HeavyWeapon", "defaultHeavyWeapon"); }
    }

    public static string PlayerName
    {
        get { return PlayerPrefs.GetString("PlayerName", string.Empty); }
    }

    public static int XP
    {
        get { return PlayerPrefs.GetInt("XP", 0); }
    }

    public static int Arena
    {
        get { return PlayerPrefs.GetInt("Arena", 0); }
    }

    public static int LastSountrack
    {
        get { return PlayerPrefs.GetInt("LastSountrack", 0); }
    }

    // Per-weapon keys are the weapon id plus a suffix.
    public static int GetScope(string id)
    {
        return PlayerPrefs.GetInt(id + "_Scope", -999);
    }

    public static bool GetSilencer(string id)
    {
        return GetBool(id + "_Silencer", false);
    }

    public static bool GetGrenadeLaucher(string id)
    {
        return GetBool(id + "_GrenadeLauncher", false);
    }

    public static bool GetLaser(string id)
    {
        return GetBool(id + "_Laser", false);
    }

    public static bool GetOfflinePurchase(string id)
    {
        return GetBool(id + "_isPurchased", false);
    }

    /// <summary>
    /// Wipes the old save once it has been moved.
    /// </summary>
    public static void Exterminatus()
    {
        // DeleteAll clears every key in PlayerPrefs, not only the keys read here, so any other
        // data kept in PlayerPrefs is lost too.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    static bool GetBool(string key, bool defaultValue)
    {
        // A missing key returns the default as 1 or 0; any stored int other than 1, such as 2,
        // reads as false.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }
}
