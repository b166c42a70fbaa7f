/*
 * Fulfils the shop contract without a real store. Purchases succeed at once and are kept in a
 * per-instance list of IAPid values, and prices come from Utils.RandomRange on each call. Init
 * only marks the shop loaded and raises OnShopLoaded.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class DummyShop : SingletonShop<DummyShop> {

    private bool _loaded = false;

    private List<IAPid> Purchases = new List<IAPid>();

    public DummyShop()
    {
    }

    public override long GetBalance()
    {
        return 0;
    }

    public override string GetCoinsPackValue(string SKU)
    {
        return "Dummy";
    }


    public override bool Loaded { get{ return this._loaded; } }

    public override void Purchase(string SKU, Action onSuccess, Action onFailed)
    {
        Singleton<Dispather>.GetInstance().Logger.WriteLog("Dummy Shop Purchase",SKU);
        // An SKU that is not an IAPid name makes Enum.Parse throw before either callback runs.
        Purchases.Add((IAPid)Enum.Parse(typeof(IAPid),SKU));
        if(Purchased != null)
        {
            Purchased();
        }
        if(onSuccess != null)
        {
            onSuccess();
        }
    }

    public override Action Purchased {get;set;}
    public override Action OnShopLoaded {get;set;}

    public override void Init()
    {
        this._loaded = true;
        if (OnShopLoaded != null)
            OnShopLoaded();
    }

    public override long GetItemPrice(string SKU)
    {
        return Utils.RandomRange(800,15000);
    }

    public override string GetItemCurrecny(string SKU)
    {
        return "$";
    }

    public override bool CheckIAP(string SKU)
    {
        // Any SKU containing "default", as well as the iron and optical scopes, counts as owned
        // without a purchase.
        if(SKU.Contains("default"))
        {
            return true;
        }
        if(SKU == IAPid.scope_iron.ToString() || SKU == IAPid.scope_optical.ToString())
        {
            return true;
        }
        // A purchase made twice adds two entries, and any entry counts as owned.
        return Purchases.FindAll((IAPid query) =>{ return query == (IAPid)Enum.Parse(typeof(IAPid),SKU);}).Count > 0;
    }
}
