using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The levels of the game, read from Resources/Levels.csv (ID, Name, Scene, isArena, Icon, Script:
/// the icon sprite under Resources/LevelIcons/, the level script under Resources/BinaryData/).
/// Progress is kept per level ID through PlayerBinaryDataManager.
/// </summary>
public class Levels_Manager : Singleton<Levels_Manager>
{
    [Serializable]
    public class LevelInfo
    {
        public string ID;
        public string Name;
        public string Scene;
        public bool isArena;
        public Sprite Icon;
        public TextAsset BinaryGameDatAsset;
    }

    public string MenuScene = "_MainMenu";
    public List<LevelInfo> LevelDictionary = new List<LevelInfo>();
    public LevelInfo currentLevel;

    void InitOnAwake()
    {
        LevelDictionary.Clear();
        TextAsset table = Resources.Load<TextAsset>("Levels");
        string[] lines = table.text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
        // The first line holds the column names.
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split(',');
            LevelInfo level = new LevelInfo();
            level.ID = cells[0].Trim();
            level.Name = cells[1].Trim();
            level.Scene = cells[2].Trim();
            level.isArena = bool.Parse(cells[3].Trim());
            level.Icon = Resources.Load<Sprite>("LevelIcons/" + cells[4].Trim());
            if (cells[5].Trim().Length > 0)
            {
                level.BinaryGameDatAsset = Resources.Load<TextAsset>("BinaryData/" + cells[5].Trim());
            }
            LevelDictionary.Add(level);
        }

        currentLevel = GetLevelByID(PlayerBinaryDataManager.LastLevelID);
        if (currentLevel == null)
        {
            currentLevel = LevelDictionary[0];
        }
    }

    public LevelInfo GetLevelByID(string id)
    {
        return LevelDictionary.Find(query => query.ID == id);
    }

    /// <summary>
    /// The first story level and every level after a completed one of the same kind are open;
    /// arenas are always open.
    /// </summary>
    public bool IsUnlocked(LevelInfo level)
    {
        if (level.isArena)
        {
            return true;
        }
        LevelInfo previous = LevelDictionary.FindLast(query => !query.isArena && LevelDictionary.IndexOf(query) < LevelDictionary.IndexOf(level));
        return previous == null || PlayerBinaryDataManager.GetLevelData(previous.ID).isCompleted;
    }

    /// <summary>
    /// Starts the campaign again from the start of the first level.
    /// </summary>
    public void NewGame()
    {
        LoadLevel(LevelDictionary.Find(query => !query.isArena), true);
    }

    /// <summary>
    /// Goes back to the last level played, at its last checkpoint.
    /// </summary>
    public void Continue()
    {
        LevelInfo level = GetLevelByID(PlayerBinaryDataManager.LastLevelID);
        if (level == null)
        {
            level = LevelDictionary.Find(query => !query.isArena);
        }
        LoadLevel(level, false);
    }

    /// <summary>
    /// The current level is done: it is marked completed and the next level of the same kind
    /// starts, or the menu when there is none.
    /// </summary>
    public void LoadNextLevel()
    {
        LevelData data = PlayerBinaryDataManager.GetLevelData(currentLevel.ID);
        data.isCompleted = true;
        data.Checkpoints.Clear();
        PlayerBinaryDataManager.SetLevelData(currentLevel.ID, data);

        int index = LevelDictionary.IndexOf(currentLevel);
        LevelInfo next = LevelDictionary.Find(query => query.isArena == currentLevel.isArena && LevelDictionary.IndexOf(query) > index);
        if (next == null)
        {
            LoadMenu();
            return;
        }
        LoadLevel(next, true);
    }

    public void ReplayLastCheckpoint()
    {
        LoadLevel(currentLevel, false);
    }

    public void ReplayFromStart()
    {
        LoadLevel(currentLevel, true);
    }

    public void LoadMenu()
    {
        Time.timeScale = 1;
        LeaveLevel();
        SceneManager.LoadScene(MenuScene);
    }

    /// <summary>
    /// The respawner and the pooled zombies outlive scenes: the level being left stops spawning,
    /// takes its zombies back to the pools and leaves arena mode.
    /// </summary>
    private static void LeaveLevel()
    {
        IRespawner respawner = Singleton<Dispather>.GetInstance().Respawner;
        respawner.StopSpawn();
        respawner.DespawnAll();
        respawner.ArenaOff();
    }

    /// <summary>
    /// Loads the level's scene; its LoadGameplayComponent then adds the gameplay and places the
    /// player at the last checkpoint, so a level always has one: its start.
    /// </summary>
    public void LoadLevel(LevelInfo level, bool fromStart)
    {
        currentLevel = level;
        PlayerBinaryDataManager.LastLevelID = level.ID;

        LevelData data = PlayerBinaryDataManager.GetLevelData(level.ID);
        if (fromStart)
        {
            data.Checkpoints.Clear();
        }
        if (data.Checkpoints.Count == 0)
        {
            LevelData.Checkpoint start = new LevelData.Checkpoint();
            // No weapon is recorded at the start, so the player's clips are filled.
            start.LightWeapon = (IAPid)(-1);
            start.HeavyWeapon = (IAPid)(-1);
            data.Checkpoints.Add(start);
        }
        PlayerBinaryDataManager.SetLevelData(level.ID, data);

        Singleton<StatisticsManager>.GetInstance().ResetLevelStats();
        // Pause and the end panels stop time; the level starts running.
        Time.timeScale = 1;
        LeaveLevel();
        SceneManager.LoadScene(level.Scene);
    }
}
