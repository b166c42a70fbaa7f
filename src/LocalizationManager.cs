/*
 * Looks up text by ID in a table loaded lazily from the Localization resource, taking the string
 * at the index of the system language in Languages.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LocalizationManager : Singleton<LocalizationManager>
{
    [HideInInspector]
    public BinaryLocalization LocalizationData;
    public SystemLanguage LanduageOverride;

    private void InitOnAwake()
    {
        LocalizationData = BinarySerializer.DeserializeResources("Localization") as BinaryLocalization;
    }


    public string Localize(string ID)
    {
        if(LocalizationData == null)
        {
            InitOnAwake();
        }
        var localized = LocalizationData.LocalizationDictionary.Find(query => query.ID == ID);
        var language_index = GetLanguage();
        // An unknown ID returns a fixed marker string rather than null.
        if (localized == null)
            return "Not Localized";

        // With Languages English, German on a German system the index is 1; an entry holding one
        // string falls back to English at index 0.
        if (language_index == -1 || language_index >= localized.Localized.Count)
        {
            //override if language not found
            language_index = LocalizationData.Languages.FindIndex(query => query == SystemLanguage.English);
        }
        if (language_index == -1 || language_index >= localized.Localized.Count)
            return "Language Error";

        return localized.Localized[language_index];
    }

    public bool HasLocalization(string ID)
    {
        if(LocalizationData == null)
        {
            InitOnAwake();
        }
        return LocalizationData.LocalizationDictionary.FindIndex(query => query.ID == ID) != -1;
    }



    /// <summary>
    /// Returns -1 when the system language is not in Languages; LocalizationData must already be
    /// loaded.
    /// </summary>
    public int GetLanguage()
    {
        var CurrentLanguage = Application.systemLanguage;
        return LocalizationData.Languages.FindIndex(query => query == CurrentLanguage);
    }
    

}
