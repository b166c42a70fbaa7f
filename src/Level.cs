using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A row of the level select list, cloned per level by UI_Control; a click on an open level
/// starts it from its start.
/// </summary>
public class Level : MonoBehaviour, IPointerClickHandler
{
    public string id;

    public TextMeshProUGUI Name;
    public Image Icon;
    public GameObject Lock;
    public GameObject Completed;

    public void SetLevelData()
    {
        Levels_Manager.LevelInfo level = Singleton<Levels_Manager>.GetInstance().GetLevelByID(id);
        Name.text = level.Name;
        if (level.Icon != null)
        {
            Icon.sprite = level.Icon;
        }
        Lock.SetActive(!Singleton<Levels_Manager>.GetInstance().IsUnlocked(level));
        Completed.SetActive(PlayerBinaryDataManager.GetLevelData(id).isCompleted);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Levels_Manager.LevelInfo level = Singleton<Levels_Manager>.GetInstance().GetLevelByID(id);
        if (!Singleton<Levels_Manager>.GetInstance().IsUnlocked(level))
        {
            return;
        }
        Singleton<Levels_Manager>.GetInstance().LoadLevel(level, true);
    }
}
