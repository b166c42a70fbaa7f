/*
 * Routes shop calls between the GameSparks back end and the UnityShop instance. When the player
 * services report a live connection and the SKU does not contain "currency", purchases and prices
 * go to GameSparks; otherwise they go to UnityShop. Loading, the Purchased callback and Loaded
 * always delegate to UnityShop. Ownership checks treat currency SKUs as never owned and default
 * and the two scope items as always owned, then ask GameSparks before falling back to UnityShop.
 * The GameSparks check copies its answer into the offline purchase flags that UnityShop reads when
 * the store is not loaded.
 */
using System;
using GameSparks.Api.Responses;
using UnityEngine;
using Object = UnityEngine.Object;


public class UnityGSShop : SingletonShop<UnityGSShop>
{
    public override void Purchase(string SKU, Action onSuccess, Action onFailed)
    {
        Singleton<Dispather>.GetInstance().Logger.WriteLog("GS Shop Purchase", SKU);
        if (!SKU.Contains("currency") && Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow)
        {
            PurchaseGS(SKU, onSuccess, onFailed);
        }
        else
        {
            UnityShop.GetInstance().Purchase(SKU, onSuccess, onFailed);
        }
    }

    public override Action OnShopLoaded { get; set; }

    public override void Init()
    {
        // += copies the current OnShopLoaded delegate, so a handler assigned on this class after
        // Init does not reach UnityShop.
        UnityShop.GetInstance().OnShopLoaded += OnShopLoaded;
        UnityShop.GetInstance().Init();
    }

    public override long GetItemPrice(string SKU)
    {
        if (!SKU.Contains("currency") && Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow)
        {
            return GetGSItemPrice(SKU);
        }
        else
        {
            return UnityShop.GetInstance().GetItemPrice(SKU);
        }
    }

    public override string GetItemCurrecny(string SKU)
    {
        if (!SKU.Contains("currency") && Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow)
        {
            // Connected non-currency items are priced in GameSparks Currency1, so no store
            // currency code applies.
            return string.Empty;
        }
        else
        {
            return UnityShop.GetInstance().GetItemCurrecny(SKU);
        }
    }

    public override bool CheckIAP(string SKU)
    {
        if (SKU.Contains("currency"))//Currency
        {
            return false;
        }

        if (SKU.Contains("default"))//Default
        {
            return true;
        }
        if (SKU == IAPid.scope_iron.ToString() || SKU == IAPid.scope_optical.ToString())
        {
            return true;
        }

        // CheckGSIAP returns false when offline, which lets the store receipt check decide.
        if (CheckGSIAP(SKU))//Shop Item
        {
            return true;
        }

        else
        {
            return UnityShop.GetInstance().CheckIAP(SKU);
        }
    }

    public override bool Loaded
    {
        get
        {
            return UnityShop.GetInstance().Loaded;
        }
    }

    public override Action Purchased
    {
        get
        {
            return UnityShop.GetInstance().Purchased;
        }
        set
        {
            UnityShop.GetInstance().Purchased = value;
        }
    }

    public override long GetBalance()
    {
        // Offline, the balance reads as zero rather than as any cached value.
        if(!Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow)
            return 0;

        var balance = Singleton<GameSparksServices>.GetInstance ().Details.Currency1.Value;

        return balance;
    }

    #region GS Realization

    bool CheckGSIAP(string SKU)
    {

        if (!Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow)
            return false;

        if (SKU.Contains("currency"))
            return false;
        if (SKU.Contains("default"))
            return true;
        if (SKU == IAPid.scope_iron.ToString() || SKU == IAPid.scope_optical.ToString())
            return true;

        // GetInt gives a nullable count, and a missing or zero count means not owned: null or 0
        // gives false, while 2 gives true.
        var hasValue = Singleton<GameSparksServices>.GetInstance().Details.VirtualGoods.GetInt(SKU);

        bool purchased = hasValue.HasValue && hasValue.Value > 0;

        // The stored offline flag is brought in line with the server answer, written only when it
        // differs, so UnityShop's offline check agrees next time.
        if (purchased)
        {
            if (!PlayerBinaryDataManager.WeaponsData.GetOfflinePurchase(SKU))
                PlayerBinaryDataManager.WeaponsData.SetOfflinePurchase(SKU, true);
        }
        else
        {
            if (PlayerBinaryDataManager.WeaponsData.GetOfflinePurchase(SKU))
                PlayerBinaryDataManager.WeaponsData.SetOfflinePurchase(SKU, false);
        }
        return purchased;
    }
	
    long GetGSItemPrice(string SKU)
    {
        if(!Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow)
            return 0;
        
        // Store entries are matched by their GooglePlay product id, and an SKU with no entry is
        // priced at 0.
        var result = Singleton<GameSparksServices>.GetInstance().StoreList.Find(query => query.GooglePlayProductId == SKU);

        if (result != null)
        {
            return result.Currency1Cost.Value;
        }
        return 0;
    }

    long GetGSItemPriceValue(string SKU)
    {
        if(!Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow)
            return 0;
        
        var result = Singleton<GameSparksServices>.GetInstance().StoreList.Find(query => query.GooglePlayProductId == SKU);

        if (result != null)
        {
            return result.Currency1Cost.Value;
        }
        return 0;
    }

    void PurchaseGS(string SKU, Action onSuccess, Action onFailed)
    {
        // Offline, this returns without calling either callback.
        if(!Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow)
            return;
        
        Singleton<GameSparksServices>.GetInstance().Purchase(SKU, onSuccess, onFailed);
    }
    #endregion

    public override string GetCoinsPackValue(string SKU)
    {
        if(!Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow)
            return "Error";

        // Only currency packs have a value here; any other SKU, or a missing store entry, yields
        // the text Error.
        if (SKU.Contains("currency"))
        {
            var result = Singleton<GameSparksServices>.GetInstance().StoreList.Find(query => query.GooglePlayProductId == SKU);

            if (result != null)
            {
                return result.Currency1Cost.ToString();
            }
            return "Error";
        }
        else
            return "Error";

    }
}
