/*
 * Wraps Unity IAP as the app's GooglePlay store. Init registers products from the IAPid enum, with
 * currency entries as consumables and the rest as non-consumables, then starts asynchronous
 * initialization. OnInitialized stores the controller and fires the load callbacks. Purchase adds
 * the success callback to Purchased and keeps the failure callback, which ProcessPurchase and
 * OnPurchaseFailed later invoke. CheckIAP decides ownership from the parsed Google receipt and
 * keeps a per-SKU offline flag in step; that flag answers instead when the store is not
 * initialized and there is no internet.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;

public class UnityShop : SingletonShop<UnityShop>, IStoreListener
{
    /// <summary>
    /// Receipt JSON from Unity IAP; Payload holds the store-specific part as a JSON string, which
    /// is parsed again below.
    /// </summary>
    [Serializable]
    public class Receipt
    {
        public string Store;
        public string TransactionID;
        public string Payload;
    }

    [Serializable]
    public class GooglePayload
    {
        public string json;
        public string signature;
    }

    /// <summary>
    /// Fields of the Google purchase JSON that CheckIAP reads; a purchaseState of 0 is treated as
    /// purchased.
    /// </summary>
    [Serializable]
    public class GoogleJSON
    {
        public string orderId = null;
        public string packageName = null;
        public string productId = null;
        public long purchaseTime = 0;
        public int purchaseState = 0;
        public string purchaseToken = null;
    }

    /// <summary>
    /// These are static, so once a controller exists, Init on any instance skips reinitialization.
    /// </summary>
    static IStoreController m_StoreController; // The Unity Purchasing system.
    static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public System.Action OnInitSuccess;
    // The failure callback of the purchase in flight, handed on when the store answers it failed.
    private Action PurchaseFailed;

    /// <summary>
    /// Matches three word characters, any one character, then three groups of four digits each
    /// followed by a dash, then five digits; CheckIAP requires the first match to equal the whole
    /// orderId.
    /// </summary>
    private Regex validator = new Regex("\\w{3}.(\\d{4}-){3}\\d{5}");

    public override Action OnShopLoaded { get; set; }

    public override void Init()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Singleton<Dispather>.GetInstance().Logger.WriteLog("Shop Initialization failed", error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow)
        {
            // With a live connection, a GooglePlay receipt's signature and JSON are passed on to
            // GameSparks; offline, the purchase completes without this transfer.
            var receipt = JsonUtility.FromJson<Receipt>(e.purchasedProduct.receipt);

            if (receipt.Store == "GooglePlay")
            {
                var payload = JsonUtility.FromJson<GooglePayload>(receipt.Payload);
                Singleton<GameSparksServices>.GetInstance().TransferPurchase(payload.signature, payload.json);

            }
        }
        if (Purchased != null)
        {
            // Purchase only adds to Purchased, so unless it is reset through the setter, every
            // success callback registered so far runs on each processed purchase.
            Purchased();
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        // A failed product that still carries a receipt is confirmed so it does not stay pending.
        if (i.hasReceipt)
            m_StoreController.ConfirmPendingPurchase(i);
        Singleton<Dispather>.GetInstance().Logger.WriteLog(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", i.definition.storeSpecificId, p));
        if (PurchaseFailed != null)
            PurchaseFailed();
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Singleton<Dispather>.GetInstance().Logger.WriteLog("Shop Initialized");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        if (OnInitSuccess != null)
        {
            OnInitSuccess();
        }
        if (OnShopLoaded != null)
        {
            OnShopLoaded();
        }
        LoadShopItems();
    }

    public override void Purchase(string SKU, Action onSuccess, Action onFailed)
    {
        Singleton<Dispather>.GetInstance().Logger.WriteLog("Unity Shop Purchase", SKU);
        if (onSuccess != null)
        {
            Purchased += onSuccess;
        }
        // Only the latest failure callback is kept, so a second Purchase before the first finishes
        // replaces it.
        PurchaseFailed = onFailed;

        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(SKU);
            if (product != null)
                Singleton<Dispather>.GetInstance().Logger.WriteLog("Purchase", product.definition.storeSpecificId, product.definition.type);
            // An unknown or unavailable SKU fails at once through onFailed, but onSuccess stays
            // added to Purchased.
            if (product != null && product.availableToPurchase)
            {
                Singleton<Dispather>.GetInstance().Logger.WriteLog(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Singleton<Dispather>.GetInstance().Logger.WriteLog("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                if (onFailed != null)
                {
                    onFailed();
                }
            }
        }
        else
        {
            Singleton<Dispather>.GetInstance().Logger.WriteLog("BuyProductID FAIL. Not initialized.");
            if (onFailed != null)
            {
                onFailed();
            }
        }
    }

    public override long GetItemPrice(string SKU)
    {
        if (IsInitialized())
        {
            var product = m_StoreController.products.WithID(SKU);
            if (product == null)
            {
                return 0;
            }
            // The localized decimal price is truncated toward zero, so 4.99 becomes 4.
            return (long)product.metadata.localizedPrice;
        }
        return 0;
    }

    public override string GetItemCurrecny(string SKU)
    {
        if (IsInitialized())
        {
            var product = m_StoreController.products.WithID(SKU);
            if (product == null)
            {
                return string.Empty;
            }
            return product.metadata.isoCurrencyCode;
        }
        // Before initialization this returns the text Error, while an unknown SKU after
        // initialization gives an empty string.
        return "Error";
    }

    public override bool CheckIAP(string SKU)
    {
        if (SKU.Contains("currency"))
            return false;
        if (SKU.Contains("default"))
            return true;
        if (SKU == IAPid.scope_iron.ToString() || SKU == IAPid.scope_optical.ToString())
            return true;
        // Without a loaded store, a stored offline flag counts only when the device reports no
        // internet; with internet but no store, the item reads as not owned.
        if (!Loaded)
            return Application.internetReachability == NetworkReachability.NotReachable && PlayerBinaryDataManager.WeaponsData.GetOfflinePurchase(SKU);

        // A set offline flag wins over the receipt check, so a flag set by GameSparks or by an
        // earlier receipt keeps the item owned.
        if (PlayerBinaryDataManager.WeaponsData.GetOfflinePurchase(SKU))
            return true;


        // The receipt is parsed in three layers: the outer receipt, then the Google payload, then
        // the Google purchase JSON.
        var check = m_StoreController.products.WithID(SKU);
        if (check != null && check.hasReceipt)
        {
            var recpt = JsonUtility.FromJson<Receipt>(check.receipt);
            if (recpt.Store == "GooglePlay")
            {
                var receipt = JsonUtility.FromJson<GooglePayload>(recpt.Payload);
                var googleJSON = JsonUtility.FromJson<GoogleJSON>(receipt.json);

                Singleton<Dispather>.GetInstance().Logger.WriteLog(SKU, " ", googleJSON.productId, " ", googleJSON.orderId);
                Debug.Log(recpt.Payload);
                Debug.Log(receipt.json);
                // The item is owned only if the purchase state is 0 and the order id matches
                // validator in full; either result rewrites the offline flag.
                if (googleJSON.purchaseState == 0 && validator.Match(googleJSON.orderId).Value == googleJSON.orderId)
                    return ReturnTrue(SKU);
                else
                    return ReturnFalse(SKU);

            }
        }
        else
            return ReturnFalse(SKU);
        // Reached for a receipt from a store other than GooglePlay, leaving the offline flag
        // unchanged.
        return false;
    }

    public bool GetIAPDetails(string SKU,out UnityShop.GooglePayload payload)
    {
        payload = null;
        if (SKU.Contains("default") || SKU.Contains("currency"))
            return false;


        if (SKU == IAPid.scope_iron.ToString() || SKU == IAPid.scope_optical.ToString())
            return false;
        if (!Loaded)
            return false;

        var storeController = m_StoreController.products;
        var product = storeController.WithStoreSpecificID(SKU);

        if (product == null || !product.hasReceipt)
            return false;
        var recpt = JsonUtility.FromJson<Receipt>(product.receipt);
        if (recpt.Store == "GooglePlay")
        {
            payload = JsonUtility.FromJson<GooglePayload>(recpt.Payload);
            return true;

        }
        else
            return false;
    }
    /// <summary>
    /// ReturnTrue and ReturnFalse set the offline flag to their result, write it only when it
    /// changes, and pass the result back.
    /// </summary>
    bool ReturnTrue(string SKU){
       
        if (!PlayerBinaryDataManager.WeaponsData.GetOfflinePurchase(SKU))
            PlayerBinaryDataManager.WeaponsData.SetOfflinePurchase(SKU, true);
        return true;
    }
    bool ReturnFalse(string SKU){
        if (PlayerBinaryDataManager.WeaponsData.GetOfflinePurchase(SKU))
            PlayerBinaryDataManager.WeaponsData.SetOfflinePurchase(SKU, false);

        return false;
    }

    public override bool Loaded
    {
        get
        {
            return IsInitialized();
        }
    }

    public override Action Purchased { get; set; }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            return;
        }


        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(
            "YOUR_GOOGLE_PLAY_PUBLIC_KEY"
        );

        foreach (IAPid item in Enum.GetValues(typeof(IAPid)))
        {
            // Items named with default and the two scope items are not registered with the store;
            // each other id serves as its own GooglePlay id.
            if (!item.ToString().Contains("default") && item != IAPid.scope_iron && item!=IAPid.scope_optical)
            {
                if (item.ToString().Contains("currency"))
                    builder.AddProduct(item.ToString(), ProductType.Consumable, new UnityEngine.Purchasing.IDs
                {
                    { item.ToString(), "GooglePlay" }
                }
                );
                else
                    builder.AddProduct(item.ToString(), ProductType.NonConsumable, new UnityEngine.Purchasing.IDs
                {
                    { item.ToString(), "GooglePlay" }
                }
                );
            }
        }

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// OnInitialized sets both references together, so either one being null means initialization
    /// has not finished.
    /// </summary>
    bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public override long GetBalance()
    {
        return 0;
    }
    public override string GetCoinsPackValue(string SKU)
    {
        return string.Empty;
    }

    /// <summary>
    /// Lists every product that currently has a receipt; it reads m_StoreController, so call it
    /// only after initialization.
    /// </summary>
    public Product[] GetInventory()
    {
        var products = new List<Product>();
        products.AddRange(m_StoreController.products.all);
        return products.FindAll(query => query.hasReceipt).ToArray();
    }
}
