/*
 * Builds a ScriptableObject asset that holds one achievement entry for each value of two enums, in
 * two separate lists. When the asset is enabled and either list is empty, Fill rebuilds both lists
 * from the enum values. It derives each display name from the enum name and then calls Save on the
 * asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu()]
public class AchievementsList : ScriptableObject
{
	[Serializable]
	public abstract class AchievementEntry
	{
		public string Name;
		public string Description;
		public Sprite Icon;
	}

	[Serializable]
	public class AchievementEntryZD1 : AchievementEntry
	{
		public AchievementListZD1 ID;
	}

	[Serializable]
	public class AchievementEntryZD2 : AchievementEntry
	{
		public AchievementListZD2 ID;
	}

	public List<AchievementEntryZD1> AchievementsZD1 = new List<AchievementEntryZD1>();
	public List<AchievementEntryZD2> AchievementsZD2 = new List<AchievementEntryZD2>();

	private void OnEnable()
	{
		// An empty list on either side triggers a full rebuild, and Fill clears both lists, so the
		// other list's entries are replaced as well.
		if (AchievementsZD1.Count == 0 || AchievementsZD2.Count == 0)
		{
			Fill();
		}
	}

	void Fill()
	{
		AchievementsZD1.Clear();
		AchievementsZD2.Clear();
		foreach (AchievementListZD1 entry in Enum.GetValues(typeof(AchievementListZD1)))
		{
			AchievementEntryZD1 aentry = new AchievementEntryZD1();
			aentry.ID = entry;

			string fullname = entry.ToString();
			// Drops everything up to the first underscore and turns the remaining underscores into
			// spaces; with no underscore IndexOf gives -1, so the whole name is kept. A name such
			// as A_first_win becomes first win, and the next line makes it First win.
			string name = fullname.Substring(fullname.IndexOf('_') + 1).Replace('_', ' ');
			aentry.Name = name.Substring(0, 1).ToUpper() + name.Substring(1);
			AchievementsZD1.Add(aentry);
		}

		foreach (AchievementListZD2 entry in Enum.GetValues(typeof(AchievementListZD2)))
		{
			AchievementEntryZD2 aentry = new AchievementEntryZD2();
			aentry.ID = entry;

			string fullname = entry.ToString();
			string name = fullname.Substring(fullname.IndexOf('_') + 1).Replace('_', ' ');
			aentry.Name = name.Substring(0, 1).ToUpper() + name.Substring(1);
			AchievementsZD2.Add(aentry);
		}

		this.Save();
	}
}
