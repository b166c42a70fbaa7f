/*
 * Each test starts the first story level from the menu, usually closes the opening dialogue with
 * Next and OK, and then checks script steps, the door, interaction offers, pickups and the
 * navigator. PlaceAt moves the player straight to a spot so its triggers run; joystick axes are
 * used only where walking into or out of a trigger is the point. Door and LeftLeafX search the
 * scene by name on every read, so they resolve again after a level is reloaded. Results are read
 * from the script's CurrentStep and isComplete, InteractionManager's target, saved data and the
 * screen dump.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Issue 7: doors and interactions, pickups, the level's script and the navigator, in the first
// story level reached as the program does (menu, New game, Play), past the splash's licence check.
// ObjectiveManager.Target is static and survives Engine.Reset; a destroyed target compares null.
public class StoryTests : World
{
    /// <summary>
    /// Five seconds pass the splash, one the New game screen and three the level load; the player's
    /// Agent_Human sits on the main camera.
    /// </summary>
    static Agent_Human StartLevel1()
    {
        SceneManager.LoadScene("_MainMenu");
        Do("wait 5", "click NewGame", "wait 1", "click StartButton", "wait 3");
        return Camera.main.GetComponent<Agent_Human>();
    }

    // Where walking is not the point: the Player root is set down and a fixed step runs the triggers.
    static void PlaceAt(float x, float z)
    {
        GameObject.FindWithTag("Player").transform.position = new Vector3(x, 0f, z);
        // 0.2 s of game time lets the trigger volumes at the new spot react before the test checks
        // anything.
        Do("wait 0.2");
    }

    static InteractionTarget_Door Door
    {
        get { return GameObject.Find("Door").GetComponent<InteractionTarget_Door>(); }
    }

    static float LeftLeafX
    {
        // Local x of the left leaf: −1 when closed and −3 when open, as the door tests assert.
        get { return GameObject.Find("DoorLeft").transform.localPosition.x; }
    }

    [Fact]
    public void ScriptShowsItsDialogueThenUnlocksTheDoorAndSetsTheObjective()
    {
        StartLevel1();
        string first = Do("screen");
        Assert.Contains("ActorName \"Sarah\"", first);
        Assert.Contains("Where am I?", first);
        // While the dialogue shows, game time is stopped.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Door.isLocked);

        string second = Do("click Next", "screen");
        Assert.Contains("ActorName \"Dr. Higgs\"", second);
        Assert.Contains("OK [Button]", second);

        string after = Do("click OK", "wait 0.5", "screen");
        Assert.DoesNotContain("DialogueBox", after);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Door.isLocked);
        Assert.Same(Door.transform, ObjectiveManager.Target);
        Assert.True(Singleton<Dispather>.GetInstance().Respawner.IsSpawn);
        // The steps after the dialogue have all run, leaving the script at step 4, the same state
        // the Skip test checks.
        Assert.Equal(4, ScriptEditor.GetInstance().CurrentStep);
    }

    // Zombies spawn near the door from the dialogue's end: the door tests keep their time there short.
    [Fact]
    public void WalkingIntoTheDoorsTriggerOffersItAndLeavingClearsTheOffer()
    {
        StartLevel1();
        Do("click Next", "click OK");
        InteractionManager interaction = InteractionManager.GetInstance();
        Assert.DoesNotContain("Interact [Button]", Do("screen"));
        // Seven seconds of walking forward reach the door's trigger; the short wait after stopping
        // lets the offer update.
        Do("axis MoveJoystick 0 1", "wait 7", "axis MoveJoystick 0 0", "wait 0.1");
        Assert.Same(Door, interaction.Target);
        Assert.Matches("Interact \\[Button\\]\\s+Label \"Call\"", Do("screen"));

        // One second backwards leaves the trigger, and the offer is cleared.
        Do("axis MoveJoystick 0 -1", "wait 1", "axis MoveJoystick 0 0", "wait 0.1");
        Assert.Null(interaction.Target);
        Assert.DoesNotContain("Interact [Button]", Do("screen"));
    }

    [Fact]
    public void CalledDoorOpensAfterItsDelayAndClosesAgain()
    {
        StartLevel1();
        Do("click Next", "click OK");
        InteractionManager interaction = InteractionManager.GetInstance();
        NavMeshObstacle obstacle = Door.GetComponent<NavMeshObstacle>();
        OcclusionPortal portal = Door.GetComponent<OcclusionPortal>();
        // (0, 29) lies inside the door's trigger, the spot the other door tests use as well.
        PlaceAt(0f, 29f);

        // The call moves the script on at once; the leaves move after the call delay (1 s).
        Do("click Interact", "wait 0.5");
        // 0.5 s into the one-second delay the leaf is still closed, but the script has already
        // moved to step 7.
        Assert.Equal(-1f, LeftLeafX, 2);
        Assert.Equal(7, ScriptEditor.GetInstance().CurrentStep);
        Do("wait 2");
        // 2.5 s in, the door is open: the obstacle no longer blocks navigation and the occlusion
        // portal is open.
        Assert.Equal(-3f, LeftLeafX, 2);
        Assert.False(obstacle.enabled);
        Assert.True(portal.open);
        Assert.Matches("Interact \\[Button\\]\\s+Label \"Close\"", Do("screen"));

        // Closed, the doorway's occlusion portal is closed again.
        Do("click Interact", "wait 1.2");
        Assert.Equal(-1f, LeftLeafX, 2);
        Assert.True(obstacle.enabled);
        Assert.False(portal.open);
    }

    // The door's call moves the script on: the player's kit is recorded as the level's checkpoint.
    [Fact]
    public void CheckpointAtTheDoorsCallGivesTheKitBackAndKeepsTakenCratesTaken()
    {
        // Auto fire is off, so the single Shoot click is the only shot fired.
        PlayerBinaryDataManager.SettingsData.AutoFire = false;
        Agent_Human human = StartLevel1();
        Do("click Next", "click OK");
        PlaceAt(-3f, 8f);
        // The two crates at these spots are the ones checked as gone after the checkpoint replay.
        PlaceAt(3f, 12f);
        Do("click Shoot", "wait 0.5");
        string kit = human.AmmoText.text + " " + (human.Flashlight.Clip + human.Flashlight.Ammo);
        // One shot takes the clip from 30 to 29 with 60 in reserve; the flashlight's clip and ammo
        // add up to 100.
        Assert.Equal("29/60 100", kit);
        PlaceAt(0f, 29f);
        // Interact calls the door, which records the checkpoint; then the pause menu replays from
        // it.
        Do("click Interact", "click Pause", "click Abort", "click ReplayCheckpoint", "wait 3");
        human = Camera.main.GetComponent<Agent_Human>();
        // After the replay the flashlight's clip alone equals the earlier total of 100.
        Assert.Equal(kit, human.AmmoText.text + " " + human.Flashlight.Clip);
        Assert.Null(GameObject.Find("AmmoCrate"));
        Assert.Null(GameObject.Find("BatteryCrate"));

        Do("click Pause", "click Abort", "click ReplayLevel", "wait 3");
        human = Camera.main.GetComponent<Agent_Human>();
        // Replaying the whole level restores the starting kit, 30/30 and an empty flashlight clip,
        // and brings the crates back.
        Assert.Equal("30/30 0", human.AmmoText.text + " " + human.Flashlight.Clip);
        Assert.NotNull(GameObject.Find("AmmoCrate"));
    }

    [Fact]
    public void InteractingAgainDuringTheCallDoesNotCutItShort()
    {
        StartLevel1();
        Do("click Next", "click OK");
        PlaceAt(0f, 29f);
        // The second click comes 0.3 s into the call; at 2.5 s in total the door is fully open all
        // the same.
        Do("click Interact", "wait 0.3", "click Interact", "wait 2.2");
        Assert.Equal(-3f, LeftLeafX, 2);
        Assert.True(Door.Interactable);
    }

    [Fact]
    public void LockedDoorIsNotOfferedAndDoesNotOpen()
    {
        StartLevel1();
        Do("click Next", "click OK");
        InteractionManager interaction = InteractionManager.GetInstance();
        PlaceAt(0f, 29f);
        Assert.Same(Door, interaction.Target);

        // As a script's SendMessage step would lock it.
        Door.SendMessage("Lock");
        // Locking clears the offer at once, without leaving the trigger.
        Assert.Null(interaction.Target);
        Do("click Interact", "wait 3");
        Assert.Equal(-1f, LeftLeafX, 2);
        // The call was refused: the leaf stays closed and the script stays at step 4 instead of 7.
        Assert.Equal(4, ScriptEditor.GetInstance().CurrentStep);
        PlaceAt(0f, 10f);
        // Leaving and re-entering runs the trigger again; while locked, it offers nothing.
        PlaceAt(0f, 29f);
        Assert.Null(interaction.Target);

        Door.SendMessage("Unlock");
        PlaceAt(0f, 10f);
        PlaceAt(0f, 29f);
        // After unlocking, the same re-entry offers the door again.
        Assert.Same(Door, interaction.Target);
    }

    [Fact]
    public void DroppingTheLoadKillsTheBossShakesTheCameraAndEndsTheLevel()
    {
        StartLevel1();
        Do("click Next", "click OK");
        InteractionManager interaction = InteractionManager.GetInstance();
        PlaceAt(0f, 29f);
        Do("click Interact", "wait 2.5");
        GameObject load = GameObject.Find("Load");
        // The call moves the objective from the door to the load.
        Assert.Same(load.transform, ObjectiveManager.Target);

        PlaceAt(0f, 42f);
        Assert.Matches("Interact \\[Button\\]\\s+Label \"Drop\"", Do("screen"));
        // The camera's rotation is kept from before the drop, to detect the shake afterwards.
        Quaternion look = Camera.main.transform.localRotation;
        Do("click Interact", "wait 0.5");
        Assert.False(load.GetComponent<Rigidbody>().isKinematic);
        Assert.Null(interaction.Target);
        // Half a second after the drop the load is falling but the script has not completed yet.
        Assert.False(ScriptEditor.GetInstance().isComplete);

        string end = Do("wait 1.2", "screen");
        Assert.True(GameObject.Find("Boss").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base.Death1"));
        Assert.True(ScriptEditor.GetInstance().isComplete);
        // The changed rotation shows the camera shook.
        Assert.NotEqual(look, Camera.main.transform.localRotation);
        Assert.Contains("LevelCompletePanel", end);
        // Completion is also written to the saved level data.
        Assert.True(PlayerBinaryDataManager.GetLevelData("Level1").isCompleted);
    }

    [Fact]
    public void SkipEndsTheDialogueAndRunsTheFollowingStepsOnce()
    {
        StartLevel1();
        string skipped = Do("click Skip", "wait 1", "screen");
        Assert.DoesNotContain("DialogueBox", skipped);
        // The Skip button is gone, so a second Skip has nothing to click and cannot run the steps
        // again.
        Assert.Contains("nothing to click", Do("click Skip"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(4, ScriptEditor.GetInstance().CurrentStep);
        Assert.False(Door.isLocked);
        Assert.Same(Door.transform, ObjectiveManager.Target);
    }

    [Fact]
    public void NavigatorArrowPointsAtTheObjective()
    {
        StartLevel1();
        Transform navigator = Object.FindObjectOfType<Navigator>().transform;
        // No arrow while the opening dialogue shows.
        Assert.False(navigator.GetComponent<Navigator>().Arrow.activeSelf);

        Do("click Next", "click OK", "axis LookJoystick 1 0", "wait 1", "axis LookJoystick 0 0", "wait 2");
        Assert.True(navigator.GetComponent<Navigator>().Arrow.activeSelf);
        Assert.True(Camera.main.transform.forward.z < 0.7f);
        // The camera is turned away from +z, yet the arrow still points along +z toward the door.
        Assert.True(navigator.forward.z > 0.99f);
    }

    [Fact]
    public void CratesGiveTheWeaponClipsAmmoAndMedkitWithTheirSounds()
    {
        Agent_Human human = StartLevel1();
        Do("click Next", "click OK");
        AudioSource audio = human.GetComponent<AudioSource>();

        PlaceAt(3f, 8f);
        Weapon shotgun = human.CurrentWeapon;
        Assert.Equal(3, human.WeaponSlots.Count);
        Assert.Equal(IAPid.weapon_sg_m1014, shotgun.GoogleIAPKey);
        // The weapon crate at (3, 8) adds a third slot and makes the shotgun current, with two
        // clips of ammo.
        Assert.Equal(2 * shotgun.ClipSize, shotgun.Ammo);
        Assert.False(GameObject.Find("WeaponCrate") != null);

        Weapon rifle = human.WeaponSlots[1].SlotWeapon;
        int ammo = rifle.Ammo;
        PlaceAt(-3f, 8f);
        // The ammo crate adds one clip to the rifle in slot 1.
        Assert.Equal(ammo + rifle.ClipSize, rifle.Ammo);
        Assert.Equal("Ammo_pickup", audio.lastOneShot.name);

        int medkits = PlayerBinaryDataManager.WeaponsData.Medkits;
        PlaceAt(-3f, 12f);
        // The crate at (−3, 12) adds one medkit to the saved weapons data.
        Assert.Equal(medkits + 1, PlayerBinaryDataManager.WeaponsData.Medkits);
        Assert.Equal("Medkit_pickup", audio.lastOneShot.name);
    }

    [Fact]
    public void CrateIsTakenOnceAndNotBroughtBackInAStoryLevel()
    {
        Agent_Human human = StartLevel1();
        Do("click Next", "click OK");
        AmmoCrate crate = GameObject.Find("AmmoCrate").GetComponent<AmmoCrate>();
        Weapon rifle = human.WeaponSlots[1].SlotWeapon;
        int ammo = rifle.Ammo;
        PlaceAt(-3f, 8f);
        PlaceAt(0f, 4f);
        PlaceAt(-3f, 8f);
        // Three visits to the crate's spot still add only one clip.
        Assert.Equal(ammo + rifle.ClipSize, rifle.Ammo);
        Assert.False(crate.gameObject.activeSelf);
        // No ShowBack is pending, so in a story level the crate does not return.
        Assert.False(crate.IsInvoking("ShowBack"));
    }

    // The arena's zombies hunt the player at once: the crate's period is shortened to 1 s (an
    // Inspector value) so the player lives to see it back.
    [Fact]
    public void ArenaAmmoCrateComesBackAfterItsPeriod()
    {
        SceneManager.LoadScene("_MainMenu");
        Do("wait 5", "click ArenaSelect", "wait 1", "click Level(Clone)", "wait 3");
        GameObject.Find("AmmoCrate").GetComponent<AmmoCrate>().RespawnPeriod = 1f;
        Weapon rifle = Camera.main.GetComponent<Agent_Human>().WeaponSlots[1].SlotWeapon;
        int ammo = rifle.Ammo;
        PlaceAt(-3f, 8f);
        // Find returns only active objects, so null means the crate is hidden once taken.
        Assert.Null(GameObject.Find("AmmoCrate"));
        PlaceAt(0f, 4f);
        // Stepping away and waiting the shortened one-second period brings the crate back.
        Do("wait 1");
        Assert.NotNull(GameObject.Find("AmmoCrate"));
        PlaceAt(-3f, 8f);
        // Two pickups give two clips: one before the respawn and one after.
        Assert.Equal(ammo + 2 * rifle.ClipSize, rifle.Ammo);
    }
}
