// The host's stand-in of the Unity scenes of the levels (_Level1, _Level2, _Arena1, _Arena2) and of _MainGameplay: their objects and Inspector wiring, built in code.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void RegisterLevels()
    {
        // Both story levels and both arenas use one layout; only the arena flag differs between
        // them.
        Engine.RegisterScene("_Level1", () => Level(false));
        Engine.RegisterScene("_Level2", () => Level(false));
        Engine.RegisterScene("_Arena1", () => Level(true));
        Engine.RegisterScene("_Arena2", () => Level(true));
        Engine.RegisterScene("_MainGameplay", MainGameplay);
    }

    // A hall along +z: the start, a barricade, a wall with the door at z 30, spawn areas with
    // their points behind cover, crates near the start. Story levels keep the door locked until
    // their script unlocks it; arenas leave it open to use and bring back taken ammo.
    static void Level(bool arena)
    {
        // The ground spans z -10 to 90 and x -10 to 10, with its top face at y 0.
        Block("Ground", new Vector3(0f, -0.5f, 40f), new Vector3(20f, 1f, 100f));
        // A 6-wide barricade at z 22 whose top is at y 3. The near spawn points at z 26 and 27 lie
        // between it and the wall.
        Block("Barricade", new Vector3(0f, 1.5f, 22f), new Vector3(6f, 3f, 1f));
        // Each wall is 7 wide, centered at ±6.5, so they cover x 3 to 10 on each side. That leaves
        // a gap from x -3 to 3 at z 30 for the door.
        Block("WallLeft", new Vector3(-6.5f, 2f, 30f), new Vector3(7f, 4f, 1f));
        Block("WallRight", new Vector3(6.5f, 2f, 30f), new Vector3(7f, 4f, 1f));

        // The player's start: LoadGameplayComponent places the player on the ground below it.
        GameObject start = new GameObject("PlayerStart", typeof(Camera));
        start.tag = "StartPoint";
        start.transform.position = new Vector3(0f, 1f, 2f);
        start.AddComponent<LoadGameplayComponent>();
        new GameObject("ScriptEditor").AddComponent<ScriptEditor>();

        // A 4×3×6 trigger on the IgnoreRaycast layer. Its center is raised 1.5 so the box spans y
        // 0 to 3 and z 27 to 33 around the gap.
        GameObject door = Trigger("Door", new Vector3(0f, 0f, 30f), new Vector3(4f, 3f, 6f), Layers.IgnoreRaycast);
        door.GetComponent<BoxCollider>().center = new Vector3(0f, 1.5f, 0f);
        // A thin obstacle across the gap keeps navmesh agents from walking through it.
        NavMeshObstacle obstacle = door.AddComponent<NavMeshObstacle>();
        obstacle.size = new Vector3(4f, 3f, 0.5f);
        door.AddComponent<OcclusionPortal>();
        InteractionTarget_Door target = door.AddComponent<InteractionTarget_Door>();
        target.onInteract = new UnityEvent();
        // Locked exactly when the level is not an arena.
        Set(target, "_isLocked", !arena);
        target.CallDelay = 1f;
        target.speed = 1f;
        target.Buttons = new MeshRenderer[0];
        target.MoveSound = Clip("Door_Move");
        target.StopSound = Clip("Door_Stop");
        // Two leaves, each 2 wide, sit at local x -1 and 1 and close the middle 4 of the gap. The
        // three arrays are matched by index, entry 0 being the left leaf, and the open positions
        // slide each leaf 2 further out.
        target.MovingObjects = new[] { DoorLeaf(door, "DoorLeft", -1f), DoorLeaf(door, "DoorRight", 1f) };
        target.MovingObjectsClosed = new[] { new Vector3(-1f, 1.5f, 0f), new Vector3(1f, 1.5f, 0f) };
        target.MovingObjectsOpen = new[] { new Vector3(-3f, 1.5f, 0f), new Vector3(3f, 1.5f, 0f) };
        // The rotating lists are empty arrays, not null, so the door has nothing to rotate.
        target.RotatingObjects = new Transform[0];
        target.RotatingObjectsClosed = new Vector3[0];
        target.RotatingObjectsOpen = new Vector3[0];

        // The start area covers z 0 to 30, from the start to the wall. Both of its points are past
        // the barricade.
        SpawnArea near = Area("AreaStart", new Vector3(0f, 1.5f, 15f), new Vector3(20f, 3f, 30f), new Vector3(0f, 0.5f, 26f), new Vector3(3f, 0.5f, 27f));
        // The hall covers z 30 to 80 and has four points spread between z 40 and 75.
        SpawnArea hall = Area("AreaHall", new Vector3(0f, 1.5f, 55f), new Vector3(20f, 3f, 50f), new Vector3(-5f, 0.5f, 40f), new Vector3(5f, 0.5f, 50f), new Vector3(0f, 0.5f, 65f), new Vector3(-4f, 0.5f, 75f));
        // Neighbor links are added in both directions, one list on each side.
        near.Neighbors.Add(hall);
        hall.Neighbors.Add(near);
        // Past the hall, a chain of small rooms: from the last one the start is four steps away.
        SpawnArea store = Area("AreaStore", new Vector3(0f, 1.5f, 81.5f), new Vector3(10f, 3f, 3f), new Vector3(4f, 0.5f, 81.5f));
        SpawnArea yard = Area("AreaYard", new Vector3(0f, 1.5f, 84.5f), new Vector3(10f, 3f, 3f), new Vector3(-4f, 0.5f, 84.5f));
        SpawnArea exit = Area("AreaExit", new Vector3(0f, 1.5f, 87.5f), new Vector3(10f, 3f, 3f));
        hall.Neighbors.Add(store);
        store.Neighbors.AddRange(new[] { hall, yard });
        yard.Neighbors.AddRange(new[] { store, exit });
        // The exit's only neighbor is the yard.
        exit.Neighbors.Add(yard);
        // Added after the points, as its Awake rates them by their distance from the start.
        new GameObject("AIDirector").AddComponent<AIDirector>();

        // A 1-metre trigger crate at the start that gives weapon_sg_m1014 with AmmoClips set to 2.
        WeaponCrate weapon = Trigger("WeaponCrate", new Vector3(3f, 0.5f, 8f), Vector3.one, Layers.IgnoreRaycast).AddComponent<WeaponCrate>();
        weapon.Weapon = IAPid.weapon_sg_m1014;
        weapon.AmmoClips = 2;
        // Each crate is a 1-metre trigger with an AmmoCrate whose AmmoID picks what it holds.
        Crate("AmmoCrate", new Vector3(-3f, 0.5f, 8f), Weapon.AmmoType.RifleAmmo);
        Crate("MedkitCrate", new Vector3(-3f, 0.5f, 12f), Weapon.AmmoType.Medkits);
        Crate("BatteryCrate", new Vector3(3f, 0.5f, 12f), Weapon.AmmoType.Batteries);

        // Beyond the door, a load hanging over the boss: usable once the story's script enables it.
        GameObject boss = new GameObject("Boss");
        // The boss stands at z 46, past the door. The load hangs 4 metres nearer, at z 42.
        boss.transform.position = new Vector3(0f, 0f, 46f);
        boss.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
        GameObject load = Trigger("Load", new Vector3(0f, 1.5f, 42f), new Vector3(3f, 3f, 3f), Layers.IgnoreRaycast);
        // Kinematic, so physics does not move the load until something changes that flag.
        load.AddComponent<Rigidbody>().isKinematic = true;
        InteractionTarget_PhysicsControl drop = load.AddComponent<InteractionTarget_PhysicsControl>();
        drop.InteractableByDefault = false;
        drop.text = "Drop";
        drop.BossAnimator = boss.GetComponent<Animator>();

        // Only arenas get the DeadPool object and the ArenaManager with these three values; story
        // levels have neither.
        if (arena)
        {
            new GameObject("DeadPool");
            ArenaManager waves = new GameObject("ArenaManager").AddComponent<ArenaManager>();
            waves.ZombiesIncrement = 3;
            waves.KillsThreshold = 10;
            waves.TimeThreshold = 60f;
        }
    }

    /// <summary>
    /// A solid box collider with no renderer, in world space.
    /// </summary>
    static GameObject Block(string name, Vector3 position, Vector3 size)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    /// <summary>
    /// The same box made a trigger and moved to the given layer.
    /// </summary>
    static GameObject Trigger(string name, Vector3 position, Vector3 size, int layer)
    {
        GameObject go = Block(name, position, size);
        go.layer = layer;
        go.GetComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    /// <summary>
    /// Parented with worldPositionStays false, so the x passed in is relative to the door. That
    /// position matches the door's MovingObjectsClosed entry.
    /// </summary>
    static Transform DoorLeaf(GameObject door, string name, float x)
    {
        GameObject leaf = new GameObject(name);
        leaf.transform.SetParent(door.transform, false);
        leaf.transform.localPosition = new Vector3(x, 1.5f, 0f);
        leaf.AddComponent<BoxCollider>().size = new Vector3(2f, 3f, 0.2f);
        leaf.AddComponent<MeshRenderer>();
        return leaf.transform;
    }

    static void Crate(string name, Vector3 position, Weapon.AmmoType ammo)
    {
        Trigger(name, position, Vector3.one, Layers.IgnoreRaycast).AddComponent<AmmoCrate>().AmmoID = ammo;
    }

    /// <summary>
    /// The area itself is a trigger on the SpawnArea layer. Each point is a separate root object,
    /// not a child of the area, named after it with "_Point" and given a 0.5-radius trigger sphere
    /// on the SpawnPoins layer. Passing no points, as AreaExit does, creates none.
    /// </summary>
    static SpawnArea Area(string name, Vector3 center, Vector3 size, params Vector3[] points)
    {
        SpawnArea area = Trigger(name, center, size, Layers.SpawnArea).AddComponent<SpawnArea>();
        foreach (Vector3 point in points)
        {
            GameObject go = new GameObject(name + "_Point");
            go.layer = Layers.SpawnPoins;
            go.transform.position = point;
            SphereCollider sphere = go.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.radius = 0.5f;
            go.AddComponent<SpawnPoint>();
        }
        return area;
    }

    // The player (Agent_Human on the main camera, under the Player root that walks) and the HUD
    // canvas with the UIManager panels, the dialogue box and the signal buttons.
    static void MainGameplay()
    {
        // Needed for the HUD buttons and joysticks to receive pointer input.
        new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));
        GameObject player = new GameObject("Player");
        // Kept inactive while its components are added and wired. Player components therefore wake
        // only at the last line, after the HUD and managers exist.
        player.SetActive(false);
        player.tag = "Player";
        player.layer = Layers.Player;
        CharacterController controller = player.AddComponent<CharacterController>();
        // The capsule copies the controller's center and radius, so both shapes overlap exactly.
        controller.center = new Vector3(0f, 1f, 0f);
        controller.radius = 0.4f;
        CapsuleCollider body = player.AddComponent<CapsuleCollider>();
        body.center = controller.center;
        body.radius = controller.radius;
        CharacterMoveAndLook move = player.AddComponent<CharacterMoveAndLook>();
        Footsteps steps = player.AddComponent<Footsteps>();
        steps.Clips = new List<AudioClip> { Clip("Step_1"), Clip("Step_2") };
        steps.MixerLayer = "Effects";
        // "Effects" is the name of one of the mixer groups registered in RegisterAssets.
        steps.Spread = Footsteps.AudioSpread._2D;

        // Eye height of 1.6 above the player root.
        GameObject camera = Child(player, "Main Camera", new Vector3(0f, 1.6f, 0f));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        // The gun camera is on the Gun layer, the same layer the weapon prefabs are put on.
        GameObject gunCamera = Child(camera, "GunCamera", Vector3.zero);
        gunCamera.layer = Layers.Gun;
        Camera gun = gunCamera.AddComponent<Camera>();
        GameObject hands = Child(gunCamera, "Hands", Vector3.zero);
        HandBobbing bobbing = hands.AddComponent<HandBobbing>();
        bobbing.Amplitude = 0.01f;
        bobbing.Frequency = 8f;
        bobbing.fs = steps;
        // Agent_Human goes on the camera, not the player root. Weapons are held under Hands, below
        // the gun camera.
        Agent_Human human = camera.AddComponent<Agent_Human>();
        human.WeaponHolder = hands.transform;
        // Five clips are added to Sounds in this order.
        foreach (string sound in new[] { "Ammo_pickup", "Medkit_pickup", "Medkit_use", "Bell", "Dialogue" })
        {
            human.Sounds.Add(Clip(sound));
        }
        GameObject lamp = Child(camera, "FlashlightLight", new Vector3(0.2f, -0.2f, 0.3f));
        Weapon_Flashlight flashlight = lamp.AddComponent<Weapon_Flashlight>();
        flashlight.Flashlight = lamp.AddComponent<Light>();
        // The light starts switched off.
        flashlight.Flashlight.enabled = false;
        human.Flashlight = flashlight;
        // The navigator arrow floats 1 metre ahead of the eye and 0.4 below it.
        Navigator navigator = Child(camera, "Navigator", new Vector3(0f, -0.4f, 1f)).AddComponent<Navigator>();
        navigator.Arrow = Child(navigator.gameObject, "Arrow", Vector3.zero);
        navigator.speed = 5f;
        // A camera 30 metres above the player. The same object is handed to the Settings panel.
        GameObject radarCamera = Child(player, "RadarCamera", new Vector3(0f, 30f, 0f));
        radarCamera.AddComponent<Camera>();

        // The canvas starts inactive, from RootCanvas, and is switched on only near the end of
        // this method.
        GameObject hud = RootCanvas("HUD");
        GameObject inGame = Panel(hud, "InGameUI");
        Stick(inGame, "MoveJoystick", Joystick._ControllerType.Movement);
        Stick(inGame, "LookJoystick", Joystick._ControllerType.View);
        move.Crosshair = Panel(inGame, "Crosshair");
        human.HealthText = Panel(inGame, "Health").AddComponent<Text>();
        human.AmmoText = Panel(inGame, "Ammo").AddComponent<Text>();
        flashlight.Progressbar = Panel(Panel(inGame, "Battery"), "BatteryFill").AddComponent<Image>();
        // The Shoot, Scope and Interact buttons are kept for Settings, ZoomControl and
        // InteractionManager below.
        GameObject shoot = HudButton(inGame, "Shoot", Signal.G_PlayerShoot);
        HudButton(inGame, "Reload", Signal.G_Weapon_Reload);
        HudButton(inGame, "NextWeapon", Signal.G_Weapon_Next);
        HudButton(inGame, "PrevWeapon", Signal.G_Weapon_Prev);
        GameObject scope = HudButton(inGame, "Scope", Signal.G_Weapon_UseScope);
        GameObject interact = HudButton(inGame, "Interact", Signal.G_PlayerInteract);
        HudButton(inGame, "Medkit", Signal.G_PlayerUseMedkit);
        HudButton(inGame, "Grenade", Signal.G_PlayerThrowGrenade);
        HudButton(inGame, "Flashlight", Signal.G_PlayerFlashlight_Toggle);
        HudButton(inGame, "Pause", Signal.P_Pause);

        UIManager ui = hud.AddComponent<UIManager>();
        ui.InGameUI = inGame;
        ui.RadarUI = Panel(hud, "Radar");
        ui.Pause = Panel(hud, "PausePanel");
        HudButton(ui.Pause, "Resume", Signal.P_Release);
        HudButton(ui.Pause, "Settings", Signal.P_Settings);
        HudButton(ui.Pause, "Abort", Signal.G_PlayerAbortGame);
        ui.Settings = SettingsPanel(hud, shoot, radarCamera);
        HudButton(ui.Settings, "CloseSettings", Signal.P_Settings_Close);
        ui.GameOver = Panel(hud, "GameOverPanel");
        HudButton(ui.GameOver, "ReplayCheckpoint", Signal.E_ReplayCheckpoint);
        HudButton(ui.GameOver, "ReplayLevel", Signal.E_ReplayLevel);
        HudButton(ui.GameOver, "Menu", Signal.E_Menu);
        ui.LevelComplete = Panel(hud, "LevelCompletePanel");
        HudButton(ui.LevelComplete, "NextLevel", Signal.E_NextLevel);
        HudButton(ui.LevelComplete, "ReplayLevel", Signal.E_ReplayLevel);
        HudButton(ui.LevelComplete, "Menu", Signal.E_Menu);
        ui.EndGame = Panel(hud, "EndGamePanel");
        HudButton(ui.EndGame, "Menu", Signal.E_Menu);
        ui.Statistics = Panel(hud, "StatisticsPanel");
        human.StatisticsText = Panel(ui.Statistics, "StatisticsText").AddComponent<Text>();
        // All six overlay panels start hidden; InGameUI and Radar stay visible.
        foreach (GameObject panel in new[] { ui.Pause, ui.Settings, ui.GameOver, ui.LevelComplete, ui.EndGame, ui.Statistics })
        {
            panel.SetActive(false);
        }
        DialogueBox(hud);
        InGameControl(hud, inGame);

        GameObject managers = new GameObject("Gameplay");
        InteractionManager interaction = Child(managers, "InteractionManager", Vector3.zero).AddComponent<InteractionManager>();
        interaction.Button = interact;
        // HudButton's label child is always named "Label", so Find gets it by that name.
        interaction.Label = interact.transform.Find("Label").GetComponent<TextMeshProUGUI>();
        // The interact button starts hidden.
        interact.SetActive(false);
        ZoomControl zoom = Child(managers, "ZoomControl", Vector3.zero).AddComponent<ZoomControl>();
        zoom.GunCamera = gun;
        zoom.ZoomButton = scope;
        zoom.Bobber = bobbing;

        // The HUD goes live first, so its components are awake before the player's components run.
        hud.SetActive(true);
        player.SetActive(true);
    }

    // A HUD button with a plain label (its name); its onClick calls ButtonToSignal.ButtonPress.
    static GameObject HudButton(GameObject parent, string name, params Signal[] signals)
    {
        // The label ID is empty, so Label adds no LocalizeUIText and the plain name set here
        // stays. Calls without signals, such as OK, Next and Skip, get no ButtonToSignal.
        GameObject go = AddButton(parent, name, "", signals);
        go.transform.Find("Label").GetComponent<TextMeshProUGUI>().text = name;
        return go;
    }

    static void Stick(GameObject parent, string name, Joystick._ControllerType type)
    {
        GameObject zone = Panel(parent, name);
        Joystick stick = zone.AddComponent<Joystick>();
        stick.ControllerType = type;
        // The casts to RectTransform hold because Panel creates every object with one.
        stick.Joystick_Image = (RectTransform)Panel(zone, "Joystick_Image").transform;
        stick.Pointer = (RectTransform)Panel(stick.Joystick_Image.gameObject, "Pointer").transform;
    }

    // The level-select row UI_Control clones per level: name, icon, lock and completed marks.
    static Level LevelRow(GameObject parent)
    {
        GameObject row = Panel(parent, "Level");
        Level level = row.AddComponent<Level>();
        // An empty label ID, so no localizer is added; the row's name text is filled later.
        level.Name = Label(row, "Name", "").GetComponent<TextMeshProUGUI>();
        level.Icon = Panel(row, "Icon").AddComponent<Image>();
        level.Lock = Panel(row, "Lock");
        level.Completed = Panel(row, "Completed");
        return level;
    }

    // The settings panel of the menu and of the game: row and divider templates that Settings clones.
    static GameObject SettingsPanel(GameObject parent, GameObject fireButton, GameObject radarCamera)
    {
        GameObject panel = Panel(parent, "SettingsPanel");
        GameObject content = Panel(panel, "Content");
        GameObject row = Panel(content, "RowTemplate");
        Label(row, "Label", "");
        Panel(row, "Slider").AddComponent<Slider>();
        Panel(row, "Toggle").AddComponent<Toggle>();
        GameObject divider = Panel(content, "DividerTemplate");
        Label(divider, "Label", "");
        Settings settings = panel.AddComponent<Settings>();
        settings.RowTemplate = row;
        settings.DividerTemplate = divider;
        settings.FireButton_Right = fireButton;
        settings.RadarCamera = radarCamera;
        settings.panel = content.AddComponent<UpdatePanelSize>();
        // Sets the size of the UpdatePanelSize on the content to (0, 60).
        settings.panel.size = new Vector2(0f, 60f);
        return panel;
    }

    static void DialogueBox(GameObject parent)
    {
        GameObject holder = Panel(parent, "Dialogue");
        Dialogue dialogue = holder.AddComponent<Dialogue>();
        dialogue.DualogueObject = Panel(holder, "DialogueBox");
        dialogue.ActorIamge = Panel(dialogue.DualogueObject, "ActorImage").AddComponent<Image>();
        dialogue.ActorName = Label(dialogue.DualogueObject, "ActorName", "").GetComponent<TextMeshProUGUI>();
        dialogue.Message = Label(dialogue.DualogueObject, "Message", "").GetComponent<TextMeshProUGUI>();
        // OK and Next both call dialogue.OK; only Skip calls dialogue.Skip.
        dialogue.OkButton = OnClick(HudButton(dialogue.DualogueObject, "OK"), dialogue.OK);
        dialogue.NextButton = OnClick(HudButton(dialogue.DualogueObject, "Next"), dialogue.OK);
        dialogue.SkipButton = OnClick(HudButton(dialogue.DualogueObject, "Skip"), dialogue.Skip);
        string[] names = { "Sarah", "Sarah", "Sarah", "Sarah", "Dr. Higgs", "Koby Parker", "", "Brian Jones" };
        // Each actor takes its name from the array by its enum's integer value, so entry i belongs
        // to the Actors value i. Its sprite is a blank one named after the enum value.
        foreach (Dialogue.Actors id in Enum.GetValues(typeof(Dialogue.Actors)))
        {
            Dialogue.Actor actor = new Dialogue.Actor();
            actor.ActorID = id;
            actor.ActorName = names[(int)id];
            actor.ActorSprite = Blank<Sprite>(id.ToString());
            dialogue.ActorList.Add(actor);
        }
        // Only the inner box is hidden; the Dialogue holder itself stays active.
        dialogue.DualogueObject.SetActive(false);
    }

    // The gameplay scene's UI_Control handles the end panels' E_* signals; its menu layers are
    // empty stand-ins here, hidden, with the level row it clones.
    static void InGameControl(GameObject hud, GameObject inGame)
    {
        GameObject layers = Panel(hud, "MenuLayers");
        GameObject levelSelect = Panel(layers, "LevelSelect");
        Level level = LevelRow(levelSelect);
        UI_Control control = hud.AddComponent<UI_Control>();
        control.l = level;
        control.MainUI = inGame;
        control.Background = Panel(layers, "Background");
        control.MenuButtons = Panel(layers, "MenuButtons");
        control.GPG_Buttons = Panel(layers, "GPG_Buttons");
        control.LevelSelect = levelSelect;
        control.GPG_Info = Panel(layers, "GPG_Info");
        control.ShopBackground = Panel(layers, "ShopBackground");
        control.Weapon = Panel(layers, "Weapon");
        // The menu layers are hidden together under one parent.
        layers.SetActive(false);
    }
}
