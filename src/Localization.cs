/*
 * Editor-creatable asset holding the list of supported languages and a list of entries, each
 * pairing a text ID with a list of localized strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu(menuName = "Game/Localization")]
public class Localization : ScriptableObject
{
    [Serializable]
    public class LocalizationEntry
    {
        public string ID;
        public List<string> Localized;
    }

    public List<SystemLanguage> Languages = new List<SystemLanguage>();
    public List<LocalizationEntry> LocalizationDictionary = new List<LocalizationEntry>();
}
