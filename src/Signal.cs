/// <summary>
/// Named events handled through ISignals, each with an explicit value. The file groups them by
/// screen or system, but values do not follow file order. No member is zero, so default(Signal)
/// matches no name. C# accepts duplicate values silently, so a new member must take a number not
/// already used.
/// </summary>
public enum Signal
{
    // Main menu signals
    MM_Continue = 1,
    MM_NewGame = 2,
    MM_LevelSelect = 3,
	MM_ArenaSelect = 4,
    MM_Shop = 5,
    MM_OtherGames = 6,
    MM_Exit = 7,
    MM_HideLevelSelect = 8,
    /// <summary>
    /// These three continue after RTUI_StartGame at 128, not after MM_HideLevelSelect at 8; 132 is
    /// the next unused value above them.
    /// </summary>
    MM_Privacy = 129,
	Reconnect = 130,
	RestorePurchases = 131,

    // GPG signals
    GPG_LoginLogout = 11,
    GPG_AchievementsShow = 12,
    GPG_TopPlayer = 13,
    GPG_TopArena = 14,
    GPG_SetDay = 15,
    GPG_SetWeek = 16,
    GPG_SetAllTime = 17,
    GPG_SetFriends = 18,
    GPG_SetGlobal = 19,
    GPG_ShowInfo = 20,

    // Pause and setting menu
    P_Pause = 21,
    /// <summary>
    /// 22 is unused, so P_Pause at 21 and P_Settings at 23 are not adjacent values.
    /// </summary>
    P_Settings = 23,
    P_Release = 24,
    P_Settings_Close = 25,

    // Game signals
    G_CollectAmmo = 31,
    G_CollectGrenades = 32,
    G_CollectMedkit = 33,
    G_CollectBatteries = 34,
    G_PlayerUseMedkit = 35,
    G_PlayerThrowGrenade = 36,
    G_PlayerShoot = 37,
    G_PlayerInteract = 38,
    G_PlayerFlashlight_Toggle = 39,
    G_PlayerAbortGame = 40,
    G_PlayerDie = 41,
    G_LevelComplete = 42,
    G_ZombieHit_Body = 43,
    G_ZombieHit_Leg = 44,
    G_ZombieHit_Arm = 45,
    G_ZombieHit_Head = 46,
    G_ZombieDie = 47,
    G_ZombieBitePlayer = 48,
    /// <summary>
    /// Weapon signals jump to 70 to 73, above the gun shop and endgame ranges declared later in the
    /// file.
    /// </summary>
    G_Weapon_Prev = 70,
    G_Weapon_Next = 71,
    G_Weapon_Reload = 72,
    G_Weapon_UseScope = 73,

    // Gun shop signals
    S_Exit = 51,
    S_Next = 52,
    S_Prev = 53,
    S_BuyThisItem = 54,
    S_EquipThisItem = 55,
    S_BuySilencer = 56,
    S_BuyLaser = 57,
    S_BuyGrenade = 58,
    S_BuyScope = 59,
    S_BackToPrevItem = 60,

    // Endgame menu signals
    E_Menu = 61,
    E_ReplayCheckpoint = 62,
    E_ReplayLevel = 63,
	E_NextLevel = 64,

    // Server
    GS_RegistrationDone = 100,
    GS_RegistrationFailed = 101,
    GS_AuthentificationDone = 110,
    GS_AuthentificationFailed = 111,

    // IAP 
    S_PurchaseConfirm = 120,
    S_PurchaseCancel = 121,
    S_BuyCoins = 122,
    RTUI_OpenShop = 123,
    RTUI_CloseShop = 124,
    RTUI_OpenEquip = 125,
    RTUI_CloseEqip = 126,
    RTUI_OpenShopFromEquip = 127,
    RTUI_StartGame = 128

}
