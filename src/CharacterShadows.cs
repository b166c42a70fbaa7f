using UnityEngine;

/// <summary>
/// A character's blob shadows (flat shadow objects under the feet): shown unless the lowest
/// graphics quality is chosen.
/// </summary>
public class CharacterShadows : MonoBehaviour
{
    public GameObject[] Shadows = new GameObject[0];

    /// <summary>
    /// Called once by Pools after the character is created.
    /// </summary>
    public void Init()
    {
        bool show = PlayerBinaryDataManager.SettingsData.QualityLevel != 0;
        for (int i = 0; i < Shadows.Length; i++)
        {
            if (Shadows[i] != null)
                Shadows[i].SetActive(show);
        }
    }
}
