using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GameSparks.Core;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : World
{
    // Loads the menu as the start does and steps past the splash (the licence check asks to quit
    // there; the test host goes on). Intro.showen is static: a later load in this process skips
    // the fade, as a second menu load in Unity does.
    static string Menu()
    {
        SceneManager.LoadScene("_MainMenu");
        return Do("wait 6");
    }

    // The nth active UI object NAME whose subtree shows TEXT.
    static Transform Find(string name, string text, int nth = 1)
    {
        return Named(name).Where(t => t.GetComponentsInChildren<TMP_Text>().Any(x => x.text == text)).Skip(nth - 1).First();
    }

    // "NAME#N" of a UI object for the click/set commands, counted in the order Host.FindActive uses.
    static string Id(Transform target)
    {
        return target.name + "#" + (Named(target.name).IndexOf(target) + 1);
    }

    static List<Transform> Named(string name)
    {
        return Object.FindObjectsOfType<Canvas>().Where(c => c.transform.parent == null)
            .SelectMany(c => c.GetComponentsInChildren<Transform>()).Where(t => t.name == name).ToList();
    }

    static bool Active(string name)
    {
        return Host.FindActive(name) != null;
    }

    // The player's coins and the goods the server sells (the GameSparks stand-in's catalogue).
    static void Catalogue(long coins, params string[] goods)
    {
        GSServer.StartingBalance = coins;
        foreach (string good in goods)
        {
            GSServer.AddVirtualGood(good, good, 1000);
        }
    }

    [Fact]
    public void RunShowsTheLogoThenTheLicenceCheckFailsAndTheStartEnds()
    {
        // The start itself, as `dotnet run --project example` runs it: in-process the splash plays
        // only once (Intro.showen), so a fresh process shows what a user sees.
        string folder = Directory.CreateTempSubdirectory().FullName;
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Host).Assembly.Location + "\"");
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        start.Environment["GAME_PERSISTENT_DATA_PATH"] = folder;
        using (Process run = Process.Start(start))
        {
            run.StandardInput.Write("wait 2\nscreen\nwait 1\nscreen\nwait 1\nscreen\n");
            run.StandardInput.Close();
            string output = run.StandardOutput.ReadToEnd();
            Assert.True(run.WaitForExit(30000));

            int logo = output.IndexOf("    Logo\n");
            int error = output.IndexOf("Error: The application is not genuine");
            Assert.True(logo > 0 && error > logo, output);
            // The menu lies ready under the splash; after the check's quit request no command runs.
            Assert.Contains("Label \"New game\"", output.Substring(0, error));
            Assert.DoesNotContain("Canvas", output.Substring(error));
        }
        Directory.Delete(folder, true);
    }

    [Fact]
    public void MenuListsLevelsAndArenasOpensLinksInfoAndExit()
    {
        Menu();
        Do("click LevelSelect");
        string levels = Do("screen");
        Assert.Contains("\"Level 1\"", levels);
        Assert.Contains("\"Level 2\"", levels);
        Assert.DoesNotContain("Arena 1", levels);

        Do("click HideLevelSelect");
        Assert.False(Active("LevelSelectPanel"));
        Do("click ArenaSelect");
        string arenas = Do("screen");
        Assert.Contains("\"Arena 2\"", arenas);
        Assert.DoesNotContain("Level 1", arenas);

        Do("click OtherGames", "click Privacy", "click GPG_Info");
        Assert.Equal(2, Application.OpenedURLs.Count);
        Assert.Contains("privacy", Application.OpenedURLs[1]);
        Assert.True(Active("GPG_InfoPanel"));

        Do("click Exit");
        // The exit shows its loader, then asks to quit (so did the licence check if this test played
        // the splash; Intro.showen is static and the reset clears the request).
        Assert.Contains("Loading Application Exit", Do("screen"));
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void EquipSavesWeaponsSightAndAttachmentAndPlayStartsTheFirstLevel()
    {
        Catalogue(10000, "weapon_p_m1911", "weapon_ar_ak47", "scope_cp70301", "attachment_silencer");
        Menu();
        foreach (string sku in new[] { "weapon_p_m1911", "weapon_ar_ak47", "scope_cp70301", "attachment_silencer" })
        {
            Singleton<Dispather>.GetInstance().Shop.Purchase(sku, null, null);
            Do("wait 0.5");
        }

        Do("click NewGame", "wait 1");
        Do("click " + Id(Find("Item", "M1911")));
        Do("click " + Id(Find("Item", "AK-47")));
        Assert.Equal("weapon_p_m1911", PlayerBinaryDataManager.WeaponsData.LightWeapon);
        Assert.Equal("weapon_ar_ak47", PlayerBinaryDataManager.WeaponsData.HeavyWeapon);

        // The light slot's controls come first; the rifle's are the second of each. The pistol has
        // one sight, so only the rifle offers a sight dropdown.
        Assert.StartsWith("nothing", Do("set Dropdown#2 cp70301"));
        Assert.StartsWith("set ", Do("set Dropdown#1 cp70301"));
        Do("set " + Id(Find("ToggleComponent", "Silencer", 2)) + " on");
        Assert.Equal((int)Weapon.SightType.cp70301, PlayerBinaryDataManager.WeaponsData.GetSight("weapon_ar_ak47"));
        Assert.True(PlayerBinaryDataManager.WeaponsData.GetSilencer("weapon_ar_ak47"));
        Assert.False(PlayerBinaryDataManager.WeaponsData.GetSilencer("weapon_p_m1911"));

        Do("click StartButton", "wait 1");
        Assert.Equal("_Level1", SceneManager.GetActiveScene().name);
        Assert.Equal("Level1", PlayerBinaryDataManager.LastLevelID);
    }

    [Fact]
    public void ShopShowsStatsBuysEquipsAndReturnsToMenuOrEquip()
    {
        Catalogue(5000, "weapon_ar_ak47", "attachment_silencer", "weapon_mg_m249");
        Menu();
        Do("click Shop", "wait 1");
        string rifle = Do("screen");
        Assert.Contains("\"Model M16A2\"", rifle);
        Assert.Contains("\"700\"", rifle);
        Assert.Contains("\"Armed\"", rifle);

        Do("click " + Id(Find("Item", "AK-47")));
        string ak = Do("screen");
        Assert.Contains("\"7.62\"", ak);
        Assert.Contains("\"30/180\"", ak);
        Do("click BuyButton", "wait 1");
        Assert.Contains("\"4000\"", Do("screen"));
        Do("click BuyButton");
        Assert.Equal("weapon_ar_ak47", PlayerBinaryDataManager.WeaponsData.HeavyWeapon);

        // The silencer's plus button selects it in the Attachment category; bought, its toggle opens.
        Do("click " + Id(Find("ToggleGroup", "Silencer").Find("PlusButton/Button")));
        Assert.Contains("\"Model Silencer\"", Do("screen"));
        Do("click BuyButton", "wait 1");
        Do("click " + Id(Find("Tab", "Primary").Find("TitleImage")));
        Assert.StartsWith("set ", Do("set " + Id(Find("ToggleComponent", "Silencer")) + " on"));

        // A machine gun (three sights, one attachment) offers its sights; equipped, the primary
        // slot opens on the Support tab, which lists shotguns and machine guns.
        Do("click " + Id(Find("Tab", "Support").Find("TitleImage")));
        Do("click " + Id(Find("Item", "M249")));
        Assert.True(Active("DropdownGroup"));
        Do("click BuyButton", "wait 1", "click BuyButton");
        Do("click " + Id(Find("Tab", "Secondary").Find("TitleImage")));
        Do("click " + Id(Find("Tab", "Primary").Find("TitleImage")));
        Assert.Contains("\"M1014\"", Do("screen"));

        Do("click " + Id(Find("Tab", "Secondary").Find("TitleImage")));
        Do("click " + Id(Find("Tab", "Submachine gun").Find("TitleImage")));
        string smg = Do("screen");
        Assert.Contains("\"Model Glock 17\"", smg);
        Assert.Contains("\"MP5\"", smg);

        Do("click ExitButton", "wait 1");
        Assert.True(Active("MenuButtons"));
        // The shop's close reaches equip's one-shot listener, which removes itself as it runs, and
        // still every later listener.
        Do("click NewGame", "wait 1", "click ShopButton", "wait 1");
        Assert.Contains("\"M1014\"", Do("screen"));
        int heard = 0;
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.RTUI_CloseShop, () => heard++);
        Do("click ExitButton", "wait 1");
        Assert.True(Active("StartButton"));
        Assert.Equal(1, heard);
    }

    [Fact]
    public void SettingsChangeTheGameAndAreKept()
    {
        Menu();
        Do("click Settings", "wait 1");
        Do("set Slider#1 2", "set Toggle#1 on", "set Slider#2 -10", "set Slider#3 -5", "set Slider#4 2");
        Do("set Toggle#2 off", "set Toggle#3 off", "set Toggle#4 off");

        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(4, QualitySettings.antiAliasing);
        Scenes.Mixer.GetFloat("Music", out float music);
        Scenes.Mixer.GetFloat("Sounds", out float sounds);
        Assert.Equal(-10f, music);
        Assert.Equal(-5f, sounds);
        Assert.True(GameObject.Find("FireButton_Right").activeSelf);
        Assert.Null(GameObject.Find("RadarCamera"));
        Assert.Equal(2, PlayerBinaryDataManager.SettingsData.QualityLevel);
        Assert.True(PlayerBinaryDataManager.SettingsData.AA);
        Assert.Equal(2f, PlayerBinaryDataManager.SettingsData.SensitivityLevel);
        Assert.False(PlayerBinaryDataManager.SettingsData.AutoFire);
        Assert.False(PlayerBinaryDataManager.SettingsData.Radar);
        Assert.False(PlayerBinaryDataManager.SettingsData.Tutorial);
    }

    [Fact]
    public void SaveDataIsWrittenEncryptedAndReadBackOnTheNextStart()
    {
        Menu();
        Do("click Settings", "wait 1", "set Slider#2 -12", "click CloseSettings");
        Do("click NewGame", "wait 1", "click StartButton", "wait 1");

        string file = Path.Combine(Application.persistentDataPath, "Data.bytes");
        Assert.True(File.Exists(file));
        Assert.DoesNotContain("BinaryPlayerPrefs", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(file)));

        // The next start: the game's static store is gone, the file stays.
        PlayerBinaryDataManager.Prefs = null;
        Menu();
        Do("click Settings", "wait 1");
        Assert.Contains("Slider [Slider] value=-12", Do("screen"));
        Assert.Equal("Level1", PlayerBinaryDataManager.LastLevelID);
    }

    [Fact]
    public void FirstStartMovesOldPlayerPrefsAndClearsThem()
    {
        PlayerPrefs.SetFloat("SoundLevel", -7f);
        PlayerPrefs.SetInt("AutoFire", 0);
        PlayerPrefs.SetInt("XP", 1234);
        Menu();
        Do("click Settings", "wait 1");

        Assert.Contains("Slider [Slider] value=-7", Do("screen"));
        Assert.False(PlayerBinaryDataManager.SettingsData.AutoFire);
        Assert.Equal(1234, PlayerBinaryDataManager.PlayerData.XP);
        Assert.False(PlayerPrefs.HasKey("XP"));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Data.bytes")));
    }

    [Fact]
    public void UnownedEquippedWeaponFallsBackToTheDefault()
    {
        Catalogue(1000, "weapon_ar_retired");
        PlayerBinaryDataManager.WeaponsData.HeavyWeapon = "weapon_ar_ak47";
        Menu();
        Do("click NewGame", "wait 1");
        string equip = Do("screen");
        Assert.Contains("\"M16A2\"", equip);
        // The lists hold only the guns of each slot that the player owns.
        Assert.DoesNotContain("Sight\"", equip);
        Assert.DoesNotContain("\"AK-47\"", equip);
        Assert.Equal("defaultHeavyWeapon", PlayerBinaryDataManager.WeaponsData.HeavyWeapon);

        // An owned good that this build sells no weapon for shows the default in its slot.
        Singleton<Dispather>.GetInstance().Shop.Purchase("weapon_ar_retired", null, null);
        Do("wait 0.5", "click ExitButton", "wait 1");
        PlayerBinaryDataManager.WeaponsData.HeavyWeapon = "weapon_ar_retired";
        Do("click NewGame", "wait 1");
        Assert.Contains("\"M16A2\"", Do("screen"));
        Do("click ShopButton", "wait 1");
        Assert.Contains("\"Model M16A2\"", Do("screen"));
    }

    [Fact]
    public void LockedLevelStaysLockedUntilThePreviousIsDoneAndContinueResumesTheLast()
    {
        Menu();
        Do("click LevelSelect");
        Do("click " + Id(Find("Level(Clone)", "Level 2")), "wait 1");
        Assert.Equal("_MainMenu", SceneManager.GetActiveScene().name);

        Do("click " + Id(Find("Level(Clone)", "Level 1")), "wait 1");
        Assert.Equal("_Level1", SceneManager.GetActiveScene().name);
        // The level-complete panel's Next button, then the menu button of the next level's HUD.
        Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.E_NextLevel);
        Do("wait 1");
        Assert.Equal("_Level2", SceneManager.GetActiveScene().name);
        Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.E_Menu);
        Do("wait 6");

        Do("click LevelSelect");
        Assert.True(Active("Completed"));
        Assert.DoesNotContain("Lock", Do("screen"));
        Do("click HideLevelSelect", "click Continue", "wait 1");
        Assert.Equal("_Level2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LabelsFollowTheDeviceLanguageWithEnglishWhereMissing()
    {
        try
        {
            Application.SetSystemLanguage(SystemLanguage.Russian);
            Menu();
            Assert.Contains("\"Новая игра\"", Do("screen"));
            Do("click Settings", "wait 1");
            Assert.Contains("\"Громкость музыки\"", Do("screen"));

            Application.SetSystemLanguage(SystemLanguage.German);
            Menu();
            string menu = Do("screen");
            Assert.Contains("\"New game\"", menu);
            Assert.DoesNotContain("Not Localized", menu);
        }
        finally
        {
            Application.SetSystemLanguage(SystemLanguage.English);
        }
    }
}
