/*
 * Sends this device's Google purchases to GameSparks once UnityShop has initialised. A loader
 * stays on screen while OnShopLoad checks each IAPid for stored payload details and passes the
 * signature and json of each one to TransferPurchase.
 */
using UnityEngine;
using System;

public class GPGToGamesparksHelper : Singleton<GPGToGamesparksHelper>{
    public void TransferPurchases()
    {
        Singleton<PlayServices>.GetInstance().ShowLoader("Transfer Purchases");
        Singleton<Dispather>.GetInstance().Logger.WriteLog("Loading Shop");
        // If UnityShop is already loaded, the transfer runs immediately; otherwise it runs on the
        // next OnInitSuccess, after the Init call made through Dispather's shop.
        if (SingletonShop<UnityShop>.GetInstance().Loaded) { OnShopLoad(); return; }
        SingletonShop<UnityShop>.GetInstance().OnInitSuccess += OnShopLoad;
        Singleton<Dispather>.GetInstance().Shop.Init();
    }

    private void OnShopLoad()
    {
        // Unsubscribing first keeps later init successes from repeating the transfer.
        SingletonShop<UnityShop>.GetInstance().OnInitSuccess -= OnShopLoad;
        Singleton<Dispather>.GetInstance().Logger.WriteLog("Transfer purchases");

        foreach (IAPid SKU in Enum.GetValues(typeof(IAPid)))
        {
            UnityShop.GooglePayload payload = null;
            if(SingletonShop<UnityShop>.GetInstance().GetIAPDetails(SKU.ToString(), out payload))
            {
                Singleton<Dispather>.GetInstance().Logger.WriteLog("Request transfer purchase for ", SKU.ToString());
                if(payload != null)
                {
                    Singleton<GameSparksServices>.GetInstance().TransferPurchase(payload.signature, payload.json);
                }
            }
        }

        Singleton<PlayServices>.GetInstance().HideLoader();
    }

    public class Error
    {
        public string verificationError;
    }
}
