/*
 * Shop contract: Init with a Loaded flag and OnShopLoaded callback, SKU purchases with success and
 * failure actions, and price, currency, balance and coin pack lookups. It also loads the StoreItem
 * list.
 */
using System;
using System.Collections.Generic;

public interface IShop
{
    bool Loaded { get; }
    void Purchase (string SKU, Action onSuccess, Action onFailed);
    Action Purchased { get; set; }
	void Init ();
    Action OnShopLoaded { get; set; }
    long GetItemPrice (string SKU);
	string GetItemCurrecny (string SKU);
    bool CheckIAP(string SKU);
    long GetBalance();
	string GetCoinsPackValue (string SKU);

    List<StoreItem> LoadShopItems ();

    bool WeaponsLoadedNow { get; }	
}
