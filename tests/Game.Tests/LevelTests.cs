/*
 * End-to-end tests of playing a level, driven the way a user would through Do commands (clicks,
 * waits, joystick axes and text dumps of the screen), then checked against game singletons, the
 * loaded scenes and the save data. NewGame and Continue are the two ways in: NewGame starts fresh,
 * while Continue first writes a Level1 checkpoint into the save data so the level restores from
 * it. Settings such as AutoFire live in PlayerBinaryDataManager, so a test sets them before
 * loading when they must hold from the start. StatisticsManager counters are read as this test's
 * totals, e.g. one shot means the first click.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Issue 5: levels and the player. Each test starts at the menu, steps past the splash (the licence
// check requests the quit; the test host goes on) and reaches the level as a user does.
public class LevelTests : World
{
    public LevelTests()
    {
        // xUnit builds a new instance for each test, so this runs before every test body.
        DropDestroyedPooledObjects();
    }

    /// <summary>
    /// Re-read from the main camera on every access, so it follows a reloaded level
    /// (ReplayCheckpoint, NextLevel) instead of keeping the old scene's component.
    /// </summary>
    static Agent_Human Human
    {
        get { return Camera.main.GetComponent<Agent_Human>(); }
    }

    static Transform Player
    {
        // Looked up on each access; it only works once a scene with a Player-tagged object is
        // loaded.
        get { return GameObject.FindWithTag("Player").transform; }
    }

    // Menu → New game → Play, then the opening dialogue (it pauses time) closed with Next and OK.
    static void NewGame()
    {
        SceneManager.LoadScene("_MainMenu");
        Do("wait 5", "click NewGame", "wait 1", "click StartButton", "wait 3");
        // Checked before the dialogue buttons are clicked, so a failed load shows up here and not
        // later as a missing Next button.
        Assert.True(LoadGameplayComponent.GetInstance().isLoaded);
        Do("click Next", "click OK", "wait 0.1");
    }

    // The save data a former run left: a checkpoint of Level 1, then menu → Continue.
    static void Continue(Action<LevelData.Checkpoint> set)
    {
        // The checkpoint is appended to the existing Level1 data.
        // ContinueRestoresTheLastCheckpoint expects the newest entry, this one, to be the one
        // restored.
        LevelData data = PlayerBinaryDataManager.GetLevelData("Level1");
        LevelData.Checkpoint checkpoint = new LevelData.Checkpoint();
        set(checkpoint);
        data.Checkpoints.Add(checkpoint);
        PlayerBinaryDataManager.SetLevelData("Level1", data);
        // Continue resumes the last level played, so this points it at Level1.
        PlayerBinaryDataManager.LastLevelID = "Level1";
        SceneManager.LoadScene("_MainMenu");
        Do("wait 5", "click Continue", "wait 3");
        Assert.True(LoadGameplayComponent.GetInstance().isLoaded);
        Do("click Next", "click OK", "wait 0.1");
    }

    [Fact]
    public void NewGameLoadsTheLevelWithTheGameplayAndSendsItsView()
    {
        NewGame();
        // The level scene is at index 0 and the gameplay scene after it; a different order fails
        // the assertion.
        Assert.Equal(new[] { "_Level1", "_MainGameplay" }, Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
        // Do("screen") returns the visible UI as text; no "Loading" means the loader has closed.
        Assert.DoesNotContain("Loading", Do("screen"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(100, Human.Health);
        Assert.Equal("30/30", Human.AmmoText.text);
        // The start checkpoint has no batteries: the flashlight stays off when toggled.
        Do("click Flashlight");
        Assert.False(Human.Flashlight.Flashlight.enabled);
        Assert.Contains(UnityEngine.Analytics.Analytics.Events, e => e.Key == "Level Level 1");
        // The player starts on ground level, within 0.01 of y = 0.
        Assert.InRange(Player.position.y, -0.01f, 0.01f);
    }

    [Fact]
    public void ContinueRestoresTheLastCheckpoint()
    {
        Continue(c =>
        {
            c.Health = 40;
            c.HeavyWeaponAmmoInClip = 12;
            c.HeavyWeaponAmmo = 50;
            c.Batteries = 30;
            c.hasExtraWeapon = true;
            c.ExtraWeapon = IAPid.weapon_sg_m1014;
            c.ExtraWeaponAmmoInClip = 3;
            c.ExtraWeaponAmmo = 8;
        });
        Agent_Human human = Human;
        Assert.Equal(40, human.Health);
        // With hasExtraWeapon set, the human has three slots. The extra M1014 becomes current, and
        // slot 1 holds the heavy weapon with its saved 12 in clip and 50 in reserve.
        Assert.Equal(3, human.WeaponSlots.Count);
        Assert.Equal("M1014", human.CurrentWeapon.name);
        Assert.Equal(new[] { 3, 8 }, new[] { human.CurrentWeapon.Clip, human.CurrentWeapon.Ammo });
        Assert.Equal(new[] { 12, 50 }, new[] { human.WeaponSlots[1].SlotWeapon.Clip, human.WeaponSlots[1].SlotWeapon.Ammo });
        Assert.Equal(30, human.Flashlight.Clip);

        // Thirty saved batteries, lit for just over two seconds, leave 28: one battery a second,
        // and the extra 0.05 s is a margin for frame timing.
        Do("click Flashlight", "wait 2.05");
        Assert.True(human.Flashlight.Flashlight.enabled);
        Assert.Equal(28, human.Flashlight.Clip);
    }

    [Fact]
    public void CheckpointWithoutHealthFallsBackToBaseHealth()
    {
        Continue(c => c.Health = 0);
        // A saved health of 0 is treated as no value, so the human gets BaseHealth.
        Assert.Equal(Human.BaseHealth, Human.Health);
    }

    [Fact]
    public void JoysticksWalkAndTurnThePlayerAndTheHandsBob()
    {
        NewGame();
        Transform hands = Human.WeaponHolder;
        Vector3 start = Player.position;
        Do("axis MoveJoystick 0 1");
        float bob = 0f;
        // Ten 0.1 s waits make one second of walking, so the player should move about 4 along z.
        // bob keeps the largest height of the hands seen at any sample.
        for (int i = 0; i < 10; i++)
        {
            Do("wait 0.1");
            bob = Math.Max(bob, Math.Abs(hands.localPosition.y));
        }
        Do("axis MoveJoystick 0 0");
        // Speed 4 a second, forward along +z.
        Assert.InRange(Player.position.z - start.z, 3.8f, 4.2f);
        // The hands bob around their rest point, by at most Amplitude × the weapon's modifier.
        Assert.InRange(bob, 0.001f, 0.02f);
        // One step a trough: the two step sources started a bob period apart, not a frame.
        float[] steps = Player.GetComponents<AudioSource>().Select(s => s.time).ToArray();
        // The message lists both play times, so a failure shows how close the two step sources
        // were.
        Assert.True(Math.Abs(steps[0] - steps[1]) > 0.1f, string.Join(" ", steps));
        // Releasing the joystick puts the vertical axis back to exactly 0.
        Assert.Equal(0f, InputAxisWrapper.Vertical);

        Do("axis LookJoystick 1 0", "wait 0.5", "axis LookJoystick 0 0");
        float yaw = Player.eulerAngles.y;
        // eulerAngles.y lies in [0, 360), so half a second of turning right gives a small positive
        // angle; a left turn would wrap near 360 and fail.
        Assert.InRange(yaw, 1f, 180f);
        Do("wait 0.5");
        // Exact equality checks that the view stops turning once the look joystick is released.
        Assert.Equal(yaw, Player.eulerAngles.y);
    }

    [Fact]
    public void ShootSpendsARoundCountsItAndLeavesAHitEffect()
    {
        NewGame();
        // Auto fire is on by default; nothing is under the crosshair but the barricade.
        Do("click Shoot", "wait 0.1");
        // One shot takes the full clip of 30 down to 29.
        Assert.Equal(29, Human.CurrentWeapon.Clip);
        Assert.Equal(1, StatisticsManager.GetInstance().Shots);
        Assert.Equal(0, StatisticsManager.GetInstance().Hits);
        // The hit effect ends up as a child of the barricade, so its child count is above zero.
        Assert.True(GameObject.Find("Barricade").transform.childCount > 0);
    }

    [Fact]
    public void ShotAndAxeHitTheZombieInFront()
    {
        // With auto fire off, only the clicks fire, so the shot and hit counts stay exact.
        PlayerBinaryDataManager.SettingsData.AutoFire = false;
        NewGame();
        // The extra wait gives the level time to spawn zombies; First() throws if none exist yet.
        Do("wait 3");
        // A zombie the level spawned, standing in front of the player.
        AI_Agent_Enemy zombie = UnityEngine.Object.FindObjectsOfType<AI_Agent_Enemy>().First();
        Transform view = Camera.main.transform;
        Vector3 front = view.position + view.forward * 6f;
        // The zombie stands 6 units along the view, at the player's feet height so it is on the
        // ground.
        zombie.transform.position = new Vector3(front.x, Player.position.y, front.z);
        int health = zombie.Health;
        Do("click Shoot", "wait 0.1");
        Assert.Equal(1, StatisticsManager.GetInstance().Hits);
        Assert.True(zombie.Health < health);

        // A body keeps its hit zones for its corpse time: a shot at it is no hit, and auto fire
        // leaves it be.
        zombie.transform.Find("Pelvis/Head").SendMessage("Hit", 10);
        PlayerBinaryDataManager.SettingsData.AutoFire = true;
        Do("wait 1", "click Shoot", "wait 0.1");
        // The head hit was sent directly, not fired, so it counts in neither total. Shots 2 and
        // hits 1 mean the click fired once more and did not count as a hit on the body.
        Assert.Equal(new[] { 2, 1 }, new[] { StatisticsManager.GetInstance().Shots, StatisticsManager.GetInstance().Hits });

        // The axe, as a weapon crate hands it over, hits what stands within its reach.
        zombie = UnityEngine.Object.FindObjectsOfType<AI_Agent_Enemy>().First(living => living.Health > 0);
        Camera.main.SendMessage("AddExtraWeapon", "weapon_ex_axe");
        // At 1.2 units the zombie is within the axe's reach, unlike the 6 units used for the shot.
        front = view.position + view.forward * 1.2f;
        zombie.transform.position = new Vector3(front.x, Player.position.y, front.z);
        health = zombie.Health;
        Do("click Shoot", "wait 1");
        Assert.Equal("weapon_ex_axe", Human.CurrentWeapon.GoogleIAPKey.ToString());
        Assert.True(zombie.Health < health);
    }

    [Fact]
    public void ReloadSwitchAndScopeButtons()
    {
        // The shots call the zombies; auto fire would shoot those that come into view.
        PlayerBinaryDataManager.SettingsData.AutoFire = false;
        // An acog sight is saved for the default rifle before loading, so the scope checks below
        // use it.
        PlayerBinaryDataManager.WeaponsData.SetSight("defaultHeavyWeapon", (int)Weapon.SightType.acog);
        NewGame();
        Weapon rifle = Human.CurrentWeapon;
        // Two shots leave 28 in the clip; one second later the reload is still running and the
        // clip is unchanged.
        Do("click Shoot", "wait 0.2", "click Shoot", "wait 0.2", "click Reload", "wait 1");
        Assert.True(rifle.Reloading);
        Assert.Equal(28, rifle.Clip);
        Do("wait " + rifle.ReloadTime);
        Assert.False(rifle.Reloading);
        // The reload moves the two missing rounds from reserve: clip 28 to 30, reserve 30 to 28.
        Assert.Equal(new[] { 30, 28 }, new[] { rifle.Clip, rifle.Ammo });

        Do("click NextWeapon");
        Assert.Equal("Glock_17", Human.CurrentWeapon.name);
        Assert.False(rifle.gameObject.activeSelf);
        Do("click PrevWeapon");
        // Assert.Same checks that switching back returns the same weapon object, not a new one.
        Assert.Same(rifle, Human.CurrentWeapon);

        Do("click Scope", "wait 0.5");
        // Scoped in, the move speed drops from 4 to 1 and the crosshair is hidden.
        Assert.Equal(1f, CharacterMoveAndLook.GetInstance().Speed);
        Assert.DoesNotContain("Crosshair", Do("screen"));
        Do("click Scope", "wait 0.5");
        Assert.Equal(4f, CharacterMoveAndLook.GetInstance().Speed);
        // Scoping in again while the scope-out still eases back: the view still comes back to
        // its own field of view.
        float fov = Camera.main.fieldOfView;
        // In, out, then in again only 0.1 s later while the view is still easing back, then out.
        // The field of view must end where it began.
        Do("click Scope", "wait 0.5", "click Scope", "wait 0.1", "click Scope", "wait 0.5", "click Scope", "wait 0.5");
        Assert.Equal(fov, Camera.main.fieldOfView);
    }

    [Fact]
    public void ReloadTakesNoMoreThanTheClipNeedsAndNoMoreThanThereIs()
    {
        Continue(c =>
        {
            c.HeavyWeaponAmmoInClip = 20;
            c.HeavyWeaponAmmo = 5;
        });
        Weapon rifle = Human.CurrentWeapon;
        Do("click Reload", "wait 3");
        // The clip needs 10 to reach 30, but only 5 are in reserve, so the clip gets 25 and the
        // reserve is left at 0.
        Assert.Equal(new[] { 25, 0 }, new[] { rifle.Clip, rifle.Ammo });
    }

    [Fact]
    public void EmptyWeaponDoesNotFire()
    {
        Continue(c =>
        {
            c.HeavyWeaponAmmoInClip = 0;
            c.HeavyWeaponAmmo = 0;
        });
        Do("click Shoot", "wait 0.5");
        Assert.Equal(0, StatisticsManager.GetInstance().Shots);
        Assert.Equal("0/0", Human.AmmoText.text);
        // With no ammo at all, the click neither counts a shot nor starts a reload.
        Assert.False(Human.CurrentWeapon.Reloading);
    }

    [Fact]
    public void GrenadeAndMedkitSpendTheSavedOnes()
    {
        Continue(c => c.Health = 30);
        // The counts are set after the level has loaded; the buttons then spend them from the save
        // data.
        PlayerBinaryDataManager.WeaponsData.Grenades = 1;
        PlayerBinaryDataManager.WeaponsData.Medkits = 1;
        Do("click Medkit");
        Assert.Equal(100, Human.Health);
        Assert.Equal(0, PlayerBinaryDataManager.WeaponsData.Medkits);

        Do("click Grenade", "wait 0.5");
        Assert.Equal(0, PlayerBinaryDataManager.WeaponsData.Grenades);
        // Throwing a grenade counts as one shot.
        Assert.Equal(1, StatisticsManager.GetInstance().Shots);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("Grenade_"));
        Do("wait 3");
        Assert.True(Human.CurrentWeapon.gameObject.activeSelf);
        // Three seconds after the throw, the grenade is hidden and the gun is shown again.
        Assert.False(Human.Grenade.gameObject.activeSelf);
    }

    [Fact]
    public void ThrownGrenadeBlowsUpTheZombiesNearWhereItLands()
    {
        PlayerBinaryDataManager.SettingsData.AutoFire = false;
        NewGame();
        Do("wait 3");
        PlayerBinaryDataManager.WeaponsData.Grenades = 1;
        AI_Agent_Enemy[] zombies = UnityEngine.Object.FindObjectsOfType<AI_Agent_Enemy>().Take(3).ToArray();
        Transform view = Camera.main.transform;
        // Zombies at 2, 1 (offset 1 to the right) and 15 units ahead. The two near ones must die;
        // the one at 15 must survive.
        float[] distances = { 2f, 1f, 15f };
        for (int i = 0; i < 3; i++)
        {
            Vector3 at = view.position + view.forward * distances[i] + view.right * (i == 1 ? 1f : 0f);
            zombies[i].transform.position = new Vector3(at.x, Player.position.y, at.z);
        }
        Do("click Grenade", "wait 1.5");
        Assert.Equal(new[] { 0, 0 }, new[] { zombies[0].Health, zombies[1].Health });
        Assert.True(zombies[2].Health > 0);
        Assert.Equal(2, StatisticsManager.GetInstance().Kills);
    }

    [Fact]
    public void PauseFreezesTimeAndSwapsThePanels()
    {
        NewGame();
        Do("click Pause");
        Assert.Equal(0f, Time.timeScale);
        string paused = Do("screen");
        Assert.Contains("PausePanel", paused);
        Assert.DoesNotContain("InGameUI", paused);
        Do("click Settings");
        Assert.Contains("SettingsPanel", Do("screen"));
        Do("click CloseSettings");
        // Closing the settings leaves the game paused; only Resume brings time back to 1.
        Assert.Equal(0f, Time.timeScale);
        Do("click Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("InGameUI", Do("screen"));
        Assert.DoesNotContain("PausePanel", Do("screen"));
    }

    [Fact]
    public void DeathShowsGameOverAndItsButtonsReplayOrLeave()
    {
        NewGame();
        Do("click Pause", "click Abort");
        Assert.True(Human.isDead);
        Assert.Contains("GameOverPanel", Do("screen"));
        // The game-over panel keeps time stopped.
        Assert.Equal(0f, Time.timeScale);

        Do("click ReplayCheckpoint", "wait 3");
        Assert.True(LoadGameplayComponent.GetInstance().isLoaded);
        Assert.False(Human.isDead);
        // Replaying the checkpoint reloads the level, so Human is read again and the player is
        // alive at full health.
        Assert.Equal(100, Human.Health);

        // The reload opens the dialogue again, so Next and OK close it before a second death leads
        // to Menu.
        Do("click Next", "click OK", "click Pause", "click Abort", "click Menu", "wait 1");
        Assert.Equal("_MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ScriptEndCompletesTheLevelAndNextLevelLoadsTheSecond()
    {
        NewGame();
        ScriptEditor script = ScriptEditor.GetInstance();
        // The story's scene objects (the door, the load) move the script on when used (issue 7's
        // StoryTests use them); here the steps are moved on as they would.
        for (int i = 0; i < 50 && !script.isComplete; i++)
        {
            GameObject box = GameObject.Find("DialogueBox");
            Do(box != null && box.activeInHierarchy ? (GameObject.Find("OK") != null ? "click OK" : "click Next") : "wait 0.2");
            // box was read before Do ran, so the script is moved on by hand only in rounds that
            // waited rather than clicked.
            if (box == null || !box.activeInHierarchy)
            {
                script.NextStep();
            }
        }
        Assert.True(script.isComplete);
        Assert.Contains("LevelCompletePanel", Do("screen"));
        LevelData level = PlayerBinaryDataManager.GetLevelData("Level1");
        Assert.True(level.isCompleted);
        Assert.InRange(level.Stars, 1, 3);
        // Completing the level gives 1 to 3 stars and at least 100 XP.
        Assert.True(StatisticsManager.GetInstance().XP >= 100);

        Do("click NextLevel", "wait 3");
        Assert.Equal("Level2", Levels_Manager.GetInstance().currentLevel.ID);
        // After NextLevel, the new level's scene takes index 0, as _Level1 did.
        Assert.Equal("_Level2", SceneManager.GetSceneAt(0).name);
        Assert.True(LoadGameplayComponent.GetInstance().isLoaded);
    }
}
