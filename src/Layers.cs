/*
 * Gives the game's physics layers in two forms. Layer indices are compile-time constants.
 * Single-bit masks are built from the project's layer names the first time the class is used. The
 * masks suit raycast and overlap queries, which test a bit set, while the indices suit assigning a
 * GameObject's layer.
 */
using UnityEngine;

public static class Layers
{

    /// <summary>
    /// These indices are hard-coded, so they agree with the masks below only while the project's
    /// layer list keeps each name at the same slot.
    /// </summary>
    public const int Default = 0;
    public const int TransparentFX = 1;
    public const int IgnoreRaycast = 2;
    public const int Water = 4;
    public const int UI = 5;
    public const int RadarUI = 8;
    public const int UI3D = 9;
    public const int Navigator = 10;
    public const int Player = 16;
    public const int Enemies = 11;
    public const int Neutrals = 12;
    public const int Gun = 13;
    public const int Grenade = 14;
    public const int Lamps = 15;
    public const int OA = 17;
    public const int SpawnPoins = 18;
    public const int SpawnArea = 21;
    public const int Destructable = 19;
    public const int Chunks = 20;


    /// <summary>
    /// Each mask is one bit at the named layer's index, e.g. a layer at index 16 gives 1 &lt;&lt;
    /// 16 = 65536; masks can be OR-ed together to query several layers at once.
    /// </summary>
    public static LayerMask MaskDefault = 1 << LayerMask.NameToLayer("Default");
    public static LayerMask MaskTransparentFX = 1 << LayerMask.NameToLayer("TransparentFX");
    public static LayerMask MaskIgnoreRaycast = 1 << LayerMask.NameToLayer("Ignore Raycast");
    public static LayerMask MaskWater = 1 << LayerMask.NameToLayer("Water");
    public static LayerMask MaskUI = 1 << LayerMask.NameToLayer("UI");
    public static LayerMask MaskRadarUI = 1 << LayerMask.NameToLayer("RadarUI");
    public static LayerMask MaskUI3D = 1 << LayerMask.NameToLayer("3DUI");
    public static LayerMask MaskNavigator = 1 << LayerMask.NameToLayer("Navigator");
    public static LayerMask MaskPlayer = 1 << LayerMask.NameToLayer("Player");
    public static LayerMask MaskEnemies = 1 << LayerMask.NameToLayer("Enemies");
    public static LayerMask MaskNeutral = 1 << LayerMask.NameToLayer("Neutrals");
    public static LayerMask MaskGun = 1 << LayerMask.NameToLayer("Gun");
    public static LayerMask MaskGrenade = 1 << LayerMask.NameToLayer("Grenade");
    public static LayerMask MaskLamps = 1 << LayerMask.NameToLayer("Lamps");
    public static LayerMask MaskOA = 1 << LayerMask.NameToLayer("OA");
    public static LayerMask MaskSpawnPoints = 1 << LayerMask.NameToLayer("SpawnPoints");
    public static LayerMask MaskSpawnArea = 1 << LayerMask.NameToLayer("SpawnArea");
    public static LayerMask MaskDestructable = 1 << LayerMask.NameToLayer("Destructable");
    public static LayerMask MaskChunks = 1 << LayerMask.NameToLayer("Chunks");

}
