// The host's stand-in of the Unity project's Resources assets: weapon and zombie prefabs, effects, mixer groups, clips, icons (blank art).
using System;
using UnityEngine;
using UnityEngine.Audio;

public static partial class Scenes
{
    /// <summary>
    /// The one mixer created by RegisterAssets. MainMenu hands it to TimeController as its Master
    /// value, so RegisterAssets must have run before the menu scene is built, or that value is
    /// null.
    /// </summary>
    public static AudioMixer Mixer;

    /// <summary>
    /// Registers every shared asset under a string key: the mixer and its groups, one clip, the
    /// level icons, the effect prefabs, the zombie prefabs and one weapon prefab per row of the
    /// Weapons table. The table is read with Resources.Load while this method runs, so a text asset
    /// named Weapons must already be loadable by then.
    /// </summary>
    static partial void RegisterAssets()
    {
        Mixer = new AudioMixer();
        Mixer.name = "Mixer";
        Engine.RegisterAsset("Audio/Mixer", Mixer);
        // Each group is created against the shared Mixer and stored under "Audio/" plus its name,
        // for example "Audio/Effects". That is the name Footsteps.MixerLayer is set to in
        // MainGameplay.
        foreach (string group in new[] { "Master", "Music", "Effects", "ZombiesSound" })
        {
            Engine.RegisterAsset("Audio/" + group, new AudioMixerGroup(group, Mixer));
        }
        Engine.RegisterAsset("Mob_Incoming", Clip("Mob_Incoming"));

        // Stored as "LevelIcons/Level1" and so on. The names match the level scene names without
        // their leading underscore.
        foreach (string icon in new[] { "Level1", "Level2", "Arena1", "Arena2" })
        {
            Engine.RegisterAsset("LevelIcons/" + icon, Blank<Sprite>(icon));
        }

        // Each effect is a prefab that holds only a ParticleSystem. It is stored under "Effects/"
        // plus the effect's full name, for example "Effects/Flesh_20_1".
        foreach (string effect in new[] { "Default_10_1", "Flesh_20_1", "Arrow_10_1", "Grenade_3_1" })
        {
            GameObject vfx = Engine.NewPrefab(effect);
            vfx.AddComponent<ParticleSystem>();
            Engine.RegisterAsset("Effects/" + effect, vfx);
        }

        // Seven kinds give seven prefabs. For example, "Police" is built as Zombie_Police and
        // stored under "New2_Fat_Light/Zombie_Police".
        foreach (string kind in new[] { "Civillian", "Worker", "Office", "Doctor", "Sport", "Military", "Police" })
        {
            Engine.RegisterAsset("New2_Fat_Light/Zombie_" + kind, Zombie("Zombie_" + kind));
        }

        // One prefab a row of the weapon table, found by its SKU; the medkit has no row. The free
        // iron and optical sights are parts of the guns' models (Sight_*), not prefabs of their own.
        string[] lines = Resources.Load<TextAsset>("Weapons").text.Split('\n');
        // Starts at 1, so the first line is treated as a header and skipped. A trailing empty line
        // splits into one cell and is dropped by the cell-count test below.
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split(',');
            // A row needs at least 12 cells; shorter rows are skipped without an error. Cells 0, 5
            // and 11 are the name, the kind and the SKU, and trimming them also removes a carriage
            // return left by splitting on '\n'.
            if (cells.Length > 11 && cells[11].Trim() != "scope_iron" && cells[11].Trim() != "scope_optical")
            {
                // Enum.Parse is case-sensitive and throws if the SKU cell is not an IAPid name,
                // which stops registration for every later row.
                RegisterWeapon(cells[0].Trim(), cells[5].Trim(), (IAPid)Enum.Parse(typeof(IAPid), cells[11].Trim()));
            }
        }
        // The kind "Medkit" matches no case of the switch in RegisterWeapon. It therefore takes
        // the default branch: a WeaponAttachment with Medkits ammo and the Attachment class.
        RegisterWeapon("Medkit", "Medkit", IAPid.defaultMedkit);
    }

    /// <summary>
    /// Needs a public parameterless constructor. The asset carries only a name, which the blank
    /// sprites, fonts and animation clips rely on so they can be told apart.
    /// </summary>
    public static T Blank<T>(string name) where T : UnityEngine.Object, new()
    {
        T asset = new T();
        asset.name = name;
        return asset;
    }

    public static AudioClip Clip(string name)
    {
        // 44100 samples at 44100 Hz on one channel make a one-second mono clip, created without
        // streaming.
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    /// <summary>
    /// The child is parented with worldPositionStays false, so position is local to the parent. It
    /// copies the parent's layer only at creation, so callers set a root's layer before adding
    /// children.
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector3 position)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = position;
        child.layer = parent.layer;
        return child;
    }

    /// <summary>
    /// Builds one weapon prefab from a name, a kind and a SKU. Spaces in the name become
    /// underscores, so "Pump Gun" is stored as "Weapons/Pump_Gun".
    /// </summary>
    static void RegisterWeapon(string name, string kind, IAPid sku)
    {
        string id = sku.ToString();
        GameObject root = Engine.NewPrefab(name.Replace(' ', '_'));
        // Set before any Child call, so the muzzle, flash, sights and attachments all inherit the
        // Gun layer.
        root.layer = Layers.Gun;
        GameObject muzzle = Child(root, "Muzzle", new Vector3(0f, 0.05f, 0.5f));
        // The flash is a sibling of the muzzle at the same local point, not its child.
        GameObject flash = Child(root, "MuzzleFlash", muzzle.transform.localPosition);
        Weapon weapon;
        Weapon.AmmoType ammo = Weapon.AmmoType.None;
        // Dispatches on the kind string from the table. Ammo starts as None, which melee weapons
        // keep.
        switch (kind)
        {
            case "AssaultRifle":
            case "Shotgun":
                weapon = root.AddComponent<WeaponRifle>();
                // Both kinds share the WeaponRifle component and differ only in their ammo.
                ammo = kind == "Shotgun" ? Weapon.AmmoType.ShotgunAmmo : Weapon.AmmoType.RifleAmmo;
                break;
            case "Mashinegun":
                weapon = root.AddComponent<WeaponMashineGun>();
                ammo = Weapon.AmmoType.MashinegunAmmo;
                break;
            case "SMG":
                weapon = root.AddComponent<WeaponSubMashineGun>();
                ammo = Weapon.AmmoType.SMGAmmo;
                break;
            case "Pistol":
                // Only this SKU gets the two-gun component. Its second muzzle sits 0.3 to the left
                // of the first, at the same height and depth.
                if (sku == IAPid.weapon_p_beretta92d)
                {
                    WeaponPistolDouble dual = root.AddComponent<WeaponPistolDouble>();
                    dual.SecondaryMuzzle = Child(root, "SecondaryMuzzle", new Vector3(-0.3f, 0.05f, 0.5f)).transform;
                    weapon = dual;
                }
                else
                {
                    weapon = root.AddComponent<WeaponPistol>();
                }
                ammo = Weapon.AmmoType.PistolAmmo;
                break;
            case "SniperRifle":
                weapon = root.AddComponent<WeaponSniperRifle>();
                ammo = Weapon.AmmoType.SniperAmmo;
                break;
            case "Melee":
                if (sku == IAPid.weapon_chainsaw)
                {
                    // The chainsaw adds two particle children and an idle AudioSource with its own
                    // clip. It also adds two extra points 0.3 and 0.7 ahead of the root, behind
                    // and level with the main muzzle at z 0.5.
                    WeaponChainsaw saw = root.AddComponent<WeaponChainsaw>();
                    saw.smoke = Child(root, "Smoke", Vector3.zero).AddComponent<ParticleSystem>();
                    saw.chain = Child(root, "Chain", Vector3.zero).AddComponent<ParticleSystem>();
                    saw.idlesound = root.AddComponent<AudioSource>();
                    saw.idlesound.clip = Clip("Chainsaw_Idle");
                    saw.Muzzle02 = Child(root, "Muzzle02", new Vector3(0f, 0f, 0.3f)).transform;
                    saw.Muzzle03 = Child(root, "Muzzle03", new Vector3(0f, 0f, 0.7f)).transform;
                    weapon = saw;
                }
                else
                {
                    weapon = root.AddComponent<WeaponMelee>();
                }
                break;
            case "Projectile":
                WeaponProjectile thrower = root.AddComponent<WeaponProjectile>();
                // Only the default grenade SKU counts as a grenade. Any other Projectile row gets
                // the Arrow material and Arrows ammo.
                bool grenade = sku == IAPid.defaultGrenade;
                thrower.Projectile = new PhysicMaterial(grenade ? "Grenade" : "Arrow");
                ammo = grenade ? Weapon.AmmoType.Grenades : Weapon.AmmoType.Arrows;
                weapon = thrower;
                break;
            // Covers any kind not named above, such as "Attachment" and "Medkit". Only the medkit
            // SKU gets an ammo type.
            default:
                weapon = root.AddComponent<WeaponAttachment>();
                ammo = sku == IAPid.defaultMedkit ? Weapon.AmmoType.Medkits : Weapon.AmmoType.None;
                break;
        }
        weapon.WeaponName = name;
        weapon.GoogleIAPKey = sku;
        weapon.CollectableClipID = ammo;
        // Asset names come from the SKU. For weapon_chainsaw they are weapon_chainsaw_icon and
        // weapon_chainsaw_shot.
        weapon.WeaponShopIcon = Blank<Sprite>(id + "_icon");
        weapon.Pivot = root.transform;
        weapon.Muzzle = muzzle.transform;
        weapon.MuzzleFlash = flash;
        weapon.animator = root.AddComponent<Animation>();
        weapon.ShotSounds.Add(Clip(id + "_shot"));
        if (kind != "Attachment" && kind != "Medkit")
        {
            // The kind must match a WeaponClassType name exactly, or Enum.Parse throws. Melee and
            // Projectile also pass through here; AddExtras then returns without adding anything
            // for them.
            weapon.WeaponClass = (Weapon.WeaponClassType)Enum.Parse(typeof(Weapon.WeaponClassType), kind);
            AddExtras(root, weapon, kind);
        }
        else
        {
            weapon.WeaponClass = Weapon.WeaponClassType.Attachment;
        }
        BoxCollider box = root.AddComponent<BoxCollider>();
        // Pistol 0.25, SMG 0.5, Attachment or Medkit 0.15, everything else 1. The center at half
        // the length makes the box run forward from the pivot; a length of 1 spans z 0 to 1.
        float length = kind == "Pistol" ? 0.25f : kind == "SMG" ? 0.5f : kind == "Attachment" || kind == "Medkit" ? 0.15f : 1f;
        box.size = new Vector3(0.08f, 0.2f, length);
        box.center = new Vector3(0f, 0f, length / 2f);
        box.enabled = false;
        Engine.RegisterAsset("Weapons/" + root.name, root);
    }

    // The sights and attachments a class of gun takes, each with its model; the first sight is the gun's own.
    static void AddExtras(GameObject root, Weapon weapon, string kind)
    {
        Weapon.SightType[] sights;
        Weapon.AttachmentType[] attachments;
        switch (kind)
        {
            case "AssaultRifle":
                sights = new[] { Weapon.SightType.iron, Weapon.SightType.cp70301, Weapon.SightType.pdp2st, Weapon.SightType.acog };
                attachments = new[] { Weapon.AttachmentType.Silencer, Weapon.AttachmentType.Laser, Weapon.AttachmentType.GrenadeLauncher };
                break;
            case "Mashinegun":
                sights = new[] { Weapon.SightType.iron, Weapon.SightType.cp70301, Weapon.SightType.acog };
                attachments = new[] { Weapon.AttachmentType.Laser };
                break;
            case "SMG":
                sights = new[] { Weapon.SightType.iron, Weapon.SightType.cp70301 };
                attachments = new[] { Weapon.AttachmentType.Silencer, Weapon.AttachmentType.Laser };
                break;
            case "Pistol":
                sights = new[] { Weapon.SightType.iron };
                attachments = new[] { Weapon.AttachmentType.Silencer, Weapon.AttachmentType.Laser };
                break;
            case "Shotgun":
                sights = new[] { Weapon.SightType.iron };
                attachments = new[] { Weapon.AttachmentType.Laser };
                break;
            case "SniperRifle":
                sights = new[] { Weapon.SightType.optical };
                attachments = new[] { Weapon.AttachmentType.Silencer };
                break;
            default:
                return;
        }
        foreach (Weapon.SightType type in sights)
        {
            Weapon.Sight sight = new Weapon.Sight();
            sight.Type = type;
            sight.SightObject = Child(root, "Sight_" + type, new Vector3(0f, 0.12f, 0.2f));
            sight.ZoomPivot = Child(sight.SightObject, "ZoomPivot", new Vector3(0f, 0.03f, -0.2f)).transform;
            weapon.Sights.Add(sight);
        }
        foreach (Weapon.AttachmentType type in attachments)
        {
            Weapon.Attachment attachment = new Weapon.Attachment();
            attachment.Type = type;
            // Named after the enum value, such as Silencer or Laser. Each one sits 0.1 below the
            // muzzle line at the muzzle's depth of 0.5.
            attachment.AttachmentObject = Child(root, type.ToString(), new Vector3(0f, -0.05f, 0.5f));
            weapon.Attachments.Add(attachment);
        }
    }

    // A zombie: the AI body (agent, animator with the clips NewAI times, voice, shadow), its radar mark
    // and the hit zones that Zombie_Damager names by bone (head, arms, legs, pelvis).
    static GameObject Zombie(string name)
    {
        GameObject root = Engine.NewPrefab(name);
        // Set first so every child made with Child, hit zones included, starts on the Enemies
        // layer; the radar mark then overrides its own layer.
        root.layer = Layers.Enemies;
        GameObject shadow = Child(root, "Shadow", Vector3.zero);
        GameObject radar = Child(root, "RadarMark", new Vector3(0f, 3f, 0f));
        radar.layer = Layers.RadarUI;
        radar.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Unlit/Color"));
        radar.AddComponent<RadarMark>();
        // One material instance is shared by all seven hit zones.
        PhysicMaterial flesh = new PhysicMaterial("Flesh");
        // The hit zones hang off the pelvis, so their world heights add up. The head sits at 0.9 +
        // 0.7 = 1.6 and the legs at 0.9 - 0.45 = 0.45.
        GameObject pelvis = Child(root, "Pelvis", new Vector3(0f, 0.9f, 0f));
        pelvis.AddComponent<Zombie_Pelvis>();
        // The pelvis gets a collider and the Enemy tag but no Zombie_Damager; only its six child
        // zones get one.
        Zone<CapsuleCollider>(pelvis, flesh);
        Zone<SphereCollider>(Child(pelvis, "Head", new Vector3(0f, 0.7f, 0f)), flesh).AddComponent<Zombie_Damager>();
        Zone<CapsuleCollider>(Child(pelvis, "Spine", new Vector3(0f, 0.35f, 0f)), flesh).AddComponent<Zombie_Damager>();
        Zone<CapsuleCollider>(Child(pelvis, "LeftArm", new Vector3(-0.3f, 0.4f, 0f)), flesh).AddComponent<Zombie_Damager>();
        Zone<CapsuleCollider>(Child(pelvis, "RightArm", new Vector3(0.3f, 0.4f, 0f)), flesh).AddComponent<Zombie_Damager>();
        Zone<CapsuleCollider>(Child(pelvis, "LeftLeg", new Vector3(-0.15f, -0.45f, 0f)), flesh).AddComponent<Zombie_Damager>();
        Zone<CapsuleCollider>(Child(pelvis, "RightLeg", new Vector3(0.15f, -0.45f, 0f)), flesh).AddComponent<Zombie_Damager>();

        NavMeshAgent agent = root.AddComponent<NavMeshAgent>();
        agent.speed = 5f;
        agent.stoppingDistance = 1f;
        Animator animator = root.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController();
        string[] clips = { "Idle0", "Idle1", "Idle2", "IdleThinking", "Walk0", "Walk1", "Walk2", "Walk3", "Walk4", "HitL", "HitR", "Death0", "Death1", "Death2", "Attack0", "Attack1", "Attack2", "FallDown", "EatIntro", "DieCrawl" };
        // The array is sized to the 20 names before it is filled by index. Walk clips last 1
        // second and every other clip 1.5 seconds.
        animator.runtimeAnimatorController.animationClips = new AnimationClip[clips.Length];
        for (int i = 0; i < clips.Length; i++)
        {
            AnimationClip clip = Blank<AnimationClip>(clips[i]);
            clip.length = clips[i].StartsWith("Walk") ? 1f : 1.5f;
            animator.runtimeAnimatorController.animationClips[i] = clip;
        }
        // The voice clips are named after the prefab, for example Zombie_Police_Rage.
        root.AddComponent<AudioSource>();
        AudioPlayer voice = root.AddComponent<AudioPlayer>();
        voice.Rage.Add(Clip(name + "_Rage"));
        voice.Death.Add(Clip(name + "_Death"));
        voice.Shot.Add(Clip(name + "_Shot"));
        voice.Idle.Add(Clip(name + "_Idle"));
        root.AddComponent<CharacterShadows>().Shadows = new[] { shadow };
        root.AddComponent<AI_Agent_Enemy>();
        return root;
    }

    /// <summary>
    /// Adds a collider of type T with the shared material and the Enemy tag. It returns the same
    /// object, so the caller can chain AddComponent on it.
    /// </summary>
    static GameObject Zone<T>(GameObject part, PhysicMaterial material) where T : Collider
    {
        part.AddComponent<T>().sharedMaterial = material;
        part.tag = "Enemy";
        return part;
    }
}
