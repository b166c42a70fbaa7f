/*
 * Serializable localization table: a list of languages and, for each string ID, a list of
 * localized texts.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BinaryLocalization
{
	[System.Serializable]
	public class LocalizationEntry
	{
		public string ID;
		public List<string> Localized;
	}

	public List<SystemLanguage> Languages = new List<SystemLanguage>();
	public List<LocalizationEntry> LocalizationDictionary = new List<LocalizationEntry>();
}
