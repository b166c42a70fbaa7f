/*
 * Shop item record holding purchase ids, price, currency, weapon, and owned and equipped flags.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class StoreItem
{
    public IAPid SKUid;
    public string SKU;
    public long ItemPrice;
    public string ItemCurrency;
    public Weapon ItemObject;
    public bool isBuyed;
    public bool isEquiped;
}
