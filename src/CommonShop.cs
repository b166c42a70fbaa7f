/*
 * Builds and refreshes the weapon shop catalogue from weapon prefabs found in Resources, and
 * leaves the store backend to subclasses. The static Items list and WeaponsLoaded flag are shared
 * by every CommonShop subclass, so the display objects are built once per run and later calls only
 * refresh ownership, equip state, price and currency. Each sellable weapon gets a hidden copy
 * under a persistent WeaponRoot, scaled by its weapon class so that its longest box-collider side
 * matches a display size. Price, currency and ownership come from the abstract members.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;


public abstract class CommonShop : MonoBehaviour, IShop
{   
    private static bool WeaponsLoaded = false;
    private static List<StoreItem> Items = new List<StoreItem>();

    public bool WeaponsLoadedNow{
        get{return WeaponsLoaded;}
    } 

    public List<StoreItem> LoadShopItems()
    {
        // Equipped slots that fail the ownership check fall back to the default weapons before
        // equip flags are computed below.
        if(!CheckIAP(PlayerBinaryDataManager.WeaponsData.LightWeapon))
        {
            PlayerBinaryDataManager.WeaponsData.LightWeapon = IAPid.defaultLightWeapon.ToString();
        }
        if(!CheckIAP(PlayerBinaryDataManager.WeaponsData.HeavyWeapon))
        {
            PlayerBinaryDataManager.WeaponsData.HeavyWeapon = IAPid.defaultHeavyWeapon.ToString();
        }
        // On the first call Items is still empty, so this loop does nothing and the build block
        // below sets these fields itself.
        foreach(StoreItem item in Items)
        {
            // The ownership check here goes through the shop held by Dispather, while newly built
            // items below use this instance's CheckIAP.
            item.isBuyed = Singleton<Dispather>.GetInstance().Shop.CheckIAP(item.SKU);
            item.isEquiped = PlayerBinaryDataManager.WeaponsData.LightWeapon == item.SKU || PlayerBinaryDataManager.WeaponsData.HeavyWeapon == item.SKU;
            item.ItemPrice = GetItemPrice(item.SKU);
            item.ItemCurrency = GetItemCurrecny(item.SKU);
        }
        if(!WeaponsLoaded)
        {
            WeaponsLoaded = true;
            // This loads the Weapons folder into memory so that the following search over loaded
            // objects can find the Weapon components.
            UnityEngine.Object[] objectsPrefab = Resources.LoadAll("Weapons");
            List<Weapon> weaponsPrefab = new List<Weapon>();
            weaponsPrefab.AddRange(Resources.FindObjectsOfTypeAll<Weapon>());
            Debug.Log("Build Weapons");
            GameObject WeaponRoot = new GameObject("WeaponRoot");
            DontDestroyOnLoad(WeaponRoot);
            WeaponRoot.transform.localScale = Vector3.one*2;
            WeaponRoot.transform.localPosition = new Vector3(0,0,-2);
            WeaponRoot.AddComponent<Rotator>().Rotate = new Vector3(0,20,0);

            foreach(IAPid SKU in Enum.GetValues(typeof(IAPid)))
            {
                // The grenade and medkit get inactive display copies but no StoreItem, and the
                // flashlight is skipped entirely.
                if(SKU == IAPid.defaultGrenade || SKU == IAPid.defaultMedkit || SKU == IAPid.defaultFlashlight)
                {
                    if(SKU != IAPid.defaultFlashlight)
                    {
                        Weapon w = weaponsPrefab.Find((Weapon query) => {return query.GoogleIAPKey == SKU;});
                        GameObject _weapon = GameObject.Instantiate(w.gameObject);
                        GameObject _pivot = new GameObject(w.gameObject.name+"_pivot");
                        _weapon.transform.SetParent(_pivot.transform);
                        _pivot.transform.SetParent(WeaponRoot.transform);
                        _pivot.SetActive(false);
                    }

                    continue;
                }
                Weapon weapon = weaponsPrefab.Find((Weapon query) => {return query.GoogleIAPKey == SKU;});
                if(weapon != null)
                {
                    StoreItem item = new StoreItem();
                    item.SKUid = SKU;
                    item.SKU = SKU.ToString();
                    item.ItemPrice = GetItemPrice(item.SKU);
                    item.ItemCurrency = GetItemCurrecny(item.SKU);
                    GameObject weaponInstance = GameObject.Instantiate(weapon.gameObject);
                    item.ItemObject = weaponInstance.GetComponent<Weapon>();
                    weaponInstance.GetComponent<Weapon>().enabled = false;
                    // The copy is placed at the world origin, so the pivot is created at the point
                    // GetPivotAndHideHands returns. Parenting keeps the weapon's offset from the
                    // pivot, and zeroing the pivot's local position then brings that point to
                    // WeaponRoot's origin.
                    weaponInstance.transform.position = Vector3.zero;
                    //Creating pivot exactly at weapon position. Also this pivot will be scaling.
                    //Requier to solve tilt problem with x axis
                    GameObject _pivot = new GameObject(weapon.gameObject.name+"_pivot");
                    _pivot.transform.position = GetPivotAndHideHands(weaponInstance);
                    weaponInstance.transform.SetParent(_pivot.transform);
                    _pivot.transform.SetParent(WeaponRoot.transform);
                    _pivot.transform.localPosition = Vector3.zero;
                    float displaySize = 0;
                    item.isBuyed = CheckIAP(item.SKU);
                    item.isEquiped = PlayerBinaryDataManager.WeaponsData.LightWeapon == item.SKU || PlayerBinaryDataManager.WeaponsData.HeavyWeapon == item.SKU;
                    // These four calls run on the copied Weapon, whose component is disabled
                    // above.
                    item.ItemObject.LoadCSVData();
                    item.ItemObject.LoadExtra();
                    item.ItemObject.CalculateWeaponParameters();
                    item.ItemObject.SetSlot();
                    Items.Add(item);
                    switch(item.ItemObject.WeaponClass)
                    {
                        case Weapon.WeaponClassType.AssaultRifle:
                            displaySize = 2.5f;
                            break;
                        case Weapon.WeaponClassType.Shotgun:
                            displaySize = 2.5f;
                            break;
                        case Weapon.WeaponClassType.Mashinegun:
                            displaySize = 2.5f;
                            break;
                        case Weapon.WeaponClassType.SMG:
                            displaySize = 1.5f;
                            break;
                        case Weapon.WeaponClassType.Pistol:
                            displaySize = 1f;
                            break;
                        case Weapon.WeaponClassType.SniperRifle:
                            displaySize = 2.5f;
                            break;
                        case Weapon.WeaponClassType.Melee:
                            displaySize = 1.5f;
                            break;
                        case Weapon.WeaponClassType.Projectile:
                            displaySize = 2.5f;
                            break;
                        case Weapon.WeaponClassType.Attachment:
                            displaySize = 1.5f;
                            break;
                        default:
                            displaySize = 2.5f;
                            break;
                    }

                    // The scale is the display size divided by the longest collider side. A pistol
                    // whose collider is 0.2 by 0.15 by 0.5 gets 1 / 0.5 = 2, so it is shown 1 unit
                    // long inside WeaponRoot, which is itself scaled by 2.
                    _pivot.transform.localScale = Vector3.one * (displaySize/GetLargestSide(weaponInstance));
                    _pivot.transform.localRotation = Quaternion.Euler(new Vector3(-10,0,0));
                    _pivot.SetActive(false);
                }
            }
        }
        return Items;
    }

    /// <summary>
    /// Deactivates skinned renderers whose first material name contains Gloves or Skin, then
    /// returns the BoxCollider's local center as the pivot point. The weapon must carry a
    /// BoxCollider on its root object.
    /// </summary>
    public Vector3 GetPivotAndHideHands(GameObject WeaponObject)
    {
        SkinnedMeshRenderer[] renderes = WeaponObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach(SkinnedMeshRenderer renderer in renderes)
        {
            if(renderer.materials[0].name.Contains("Gloves") || renderer.materials[0].name.Contains("Skin"))
            {
                renderer.gameObject.SetActive(false);
            }
        }
        return WeaponObject.GetComponent<BoxCollider>().center;
    }

    /// <summary>
    /// For a collider sized (0.3, 0.2, 1.2) this returns 1.2.
    /// </summary>
    public float GetLargestSide(GameObject WeaponObject)
    {
        Vector3 size = WeaponObject.GetComponent<BoxCollider>().size;
        return Mathf.Max(size.x,size.y,size.z);
    }

    /// <summary>
    /// Subclasses supply the store backend; LoadShopItems depends on GetItemPrice, GetItemCurrecny
    /// and CheckIAP.
    /// </summary>
    public abstract bool Loaded { get; }
    public abstract long GetBalance();
    public abstract string GetCoinsPackValue(string SKU);
    public abstract void Init();
    public abstract void Purchase(string SKU, Action onSuccess, Action onFailed);
    public abstract Action Purchased { get; set; }
    public abstract Action OnShopLoaded { get; set; }
    public abstract long GetItemPrice(string SKU);
    public abstract string GetItemCurrecny(string SKU);
    public abstract bool CheckIAP(string SKU);
}
