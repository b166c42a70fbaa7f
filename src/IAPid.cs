/// <summary>
/// Numeric item ids grouped into bands by name prefix. Currency packs take -20 to -15, and three
/// default items take -2 to -4. The weapon_ar_ band is 0 to 9, weapon_sg_ 20 to 23, weapon_mg_ 40
/// to 45, weapon_smg_ 60 to 65 and weapon_p_ 80 to 89. Higher bands are weapon_sr_ 100 to 102, axe
/// and chainsaw 110 to 111, bow and crossbow 120 to 121, attachment_ 1000 to 1002 and scope_ 2000
/// to 2004. Gaps lie between bands, and C# accepts duplicate values silently, so a new member needs
/// a number not already used.
/// </summary>
public enum IAPid
{
    currency_lite_pack = -20,
    currency_standart_pack = -19,
    currency_medium_pack = -18,
    currency_big_pack = -17,
    currency_mega_pack = -16,
    currency_ultra_pack = -15,

    /// <summary>
    /// These run downward from -2 to -4; -1 and -5 to -14 are unused.
    /// </summary>
    defaultFlashlight = -2,
    defaultGrenade = -3,
    defaultMedkit = -4,

    weapon_ar_ak47 = 0,
    weapon_ar_famasg2 = 1,
    weapon_ar_gewehr36compact = 2,
    weapon_ar_hk417 = 3,
    /// <summary>
    /// defaultHeavyWeapon sits inside the weapon_ar_ band at 4, so a range check over 0 to 9
    /// includes it.
    /// </summary>
    defaultHeavyWeapon = 4,
    weapon_ar_m4a1 = 5,
    weapon_ar_scarl = 6,
    weapon_ar_scarh = 7,
    weapon_ar_sg551 = 8,
    weapon_ar_type89 = 9,

    weapon_sg_aa12 = 20,
    weapon_sg_m1014 = 21,
    weapon_sg_remington870 = 22,
    weapon_sg_saiga12 = 23,

    weapon_mg_hk21 = 40,
    weapon_mg_l86a1 = 41,
    weapon_mg_m14 = 42,
    weapon_mg_mg4 = 43,
    weapon_mg_rpk = 44,
    weapon_mg_m249 = 45,

    weapon_smg_krisssuperv = 60,
    weapon_smg_mp5 = 61,
    weapon_smg_p90 = 62,
    weapon_smg_ump45 = 63,
    weapon_smg_skorpion = 64,
    weapon_smg_mp7 = 65,

    weapon_p_cz75 = 80,
    weapon_p_deserteagle = 81,
    /// <summary>
    /// defaultLightWeapon likewise sits inside the weapon_p_ band, at 82.
    /// </summary>
    defaultLightWeapon = 82,
    weapon_p_k5 = 83,
    weapon_p_beretta92 = 84,
    weapon_p_beretta92d = 85,
    weapon_p_m1911 = 86,
    weapon_p_makarovpistol = 87,

    weapon_sr_l96a1 = 100,
    weapon_sr_cz700 = 101,
    weapon_sr_sr25 = 102,

    weapon_ex_axe = 110,
    weapon_chainsaw = 111,

    weapon_ex_crossbow = 120,
    weapon_ex_bow = 121,

    attachment_silencer = 1000,
    attachment_grenade_launcher = 1001,
    attachment_laser_pointer = 1002,

    scope_iron = 2000,
    scope_optical = 2001,
    scope_cp70301 = 2002,
    scope_pdp2st = 2003,
    scope_acog = 2004    
}
