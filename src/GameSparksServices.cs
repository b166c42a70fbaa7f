/*
 * Connects the game to the GameSparks backend as a singleton that implements IPlayerServices. It
 * handles login, logout, registration, account and store refreshes, event logging, virtual-good
 * purchases and Google Play purchase transfers. A private connected flag is set by Authentificate
 * and cleared by Logout, and it gates ConnectedNow. Reading ConnectedNow while the flag is set
 * runs CheckConnection, which signs in again through Google Play Games and GameSparks when the SDK
 * drops, and quits the app if it has not recovered in time. Server answers arrive in callbacks
 * that update PlayerBinaryDataManager's player data, save it and dispatch signals through
 * Dispather.
 */
using UnityEngine;
using System.Collections;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using System.Collections.Generic;
using GameSparks.Core;
using GooglePlayGames.BasicApi;
using GooglePlayGames;

public class GameSparksServices : Singleton<GameSparksServices> ,IPlayerServices{

    /// <summary>
    /// Rebuilt from scratch by every ListVirtualGoodsRequest response, so it mirrors the latest
    /// list rather than adding to it.
    /// </summary>
    public List<ListVirtualGoodsResponse._VirtualGood> StoreList = new List<ListVirtualGoodsResponse._VirtualGood>();

    /// <summary>
    /// Raised only by AutentificationCallback, for UNRECOGNISED or LOCKED error details. Each
    /// invocation is null-checked, so leaving it without a subscriber is allowed.
    /// </summary>
    public System.Action<string> AuthentificationError;
    /// <summary>
    /// Raised only when registration fails with USERNAME equal to TAKEN.
    /// </summary>
    public System.Action<string> RegisterError;
    #region GameSparks services
    /// <summary>
    /// Local session flag. It is set true only in Authentificate, and set false by Logout and by
    /// the reconnect timer when the SDK is still down.
    /// </summary>
    private bool _ConnectedNow;
    /// <summary>
    /// Keeps a single reconnect attempt at a time. CheckConnection sets it, and only the timer
    /// callback clears it.
    /// </summary>
    private bool _Reconnecting;
    /// <summary>
    /// Last successful account details response. It stays null until the first successful refresh.
    /// </summary>
    public AccountDetailsResponse Details;

 
    public bool ConnectedNow
    {

        get {

            if (_ConnectedNow)
            {
                CheckConnection();
            }
            // The getter has a side effect: while the flag is set, every read runs
            // CheckConnection, which can start the reconnect flow and its quit timer.
            // The result is true only when the SDK is available, authenticated and the local flag
            // is set.
            return GS.Instance.Available && GS.Instance.Authenticated && _ConnectedNow; }
           
    }
    void CheckConnection()
    {
       
        // Runs only when the SDK has lost availability or authentication, and starts one
        // reconnect chain and one quit timer; reads of ConnectedNow before that timer ends start
        // no other.
        if ((!GS.Instance.Available || !GS.Instance.Authenticated) && !_Reconnecting)//отвалился соединение
        {
            _Reconnecting = true;
            // Shows the loader under this object's name. Only the timer's success branch hides it,
            // because the failure branch quits the app.
            Singleton<PlayServices>.GetInstance().ShowLoader(this.name);

            // If the Play Games session is still valid, this goes straight to the server auth
            // code. Otherwise it initializes and logs in to Play Games first.
            if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
            {
                // The steps are chained inside callbacks: auth code, then
                // DeviceAuthenticationRequest, then GooglePlayConnectRequest with that code. The
                // connect request is built only after the device request has answered.
                GooglePlayGames.PlayGamesPlatform.Instance.GetServerAuthCode(
                       (status, authCode) =>
                       {
                                   new GameSparks.Api.Requests.DeviceAuthenticationRequest().Send((deviceResponse) =>
                                   {

                                       new GameSparks.Api.Requests.GooglePlayConnectRequest()
                                       .SetCode(authCode)
                                       .SetRedirectUri("http://gamesparks.com/oauth2callback")
                                       .SetDisplayName(GooglePlayGames.PlayGamesPlatform.Instance.GetUserDisplayName())
                                       .SetDoNotLinkToCurrentPlayer(false).SetSwitchIfPossible(false).Send((googleAuthResponse) =>
                                       {

                                           // Only a successful connect updates the local player,
                                           // saves it, signals and logs in again. On an error
                                           // nothing happens here, and the quit timer decides the
                                           // outcome from SDK state.
                                           if (!googleAuthResponse.HasErrors)
                                           {
                                               PlayerBinaryDataManager.PlayerData.PlayerID = googleAuthResponse.UserId;
                                               PlayerBinaryDataManager.PlayerData.PlayerName = googleAuthResponse.DisplayName;
                                               PlayerBinaryDataManager.SaveBinaryPrefs();
                                               Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.GS_AuthentificationDone);
                                               // Runs the normal Login path through Dispather's
                                               // PlayerServices.
                                               Singleton<Dispather>.GetInstance().PlayerServices.Login();
                                           }
                                       });
                                   });
                       });
            }
            else
            {
                // Play Games is initialized again every time this branch runs, before Login.
                Singleton<GPGHelper>.GetInstance().InitializeGPG();
                Singleton<GPGHelper>.GetInstance().Login(
                (success) =>
                {
                    // A failed Play Games login starts no request; only the ten-second timer below
                    // then acts.
                    if (success)
                    {
                        // After a fresh Google Play login, this waits five seconds before asking
                        // for a server auth code; the quit timer below waits five seconds more on
                        // this path.
                        WaitFor(5.0f, () =>
                            {
                                // Same request chain as the already-signed-in branch, starting
                                // five seconds after the login succeeds.
                                GooglePlayGames.PlayGamesPlatform.Instance.GetServerAuthCode(
                                   (status, authCode) =>
                                   {
                                               new GameSparks.Api.Requests.DeviceAuthenticationRequest().Send((deviceResponse) =>
                                               {

                                                   new GameSparks.Api.Requests.GooglePlayConnectRequest()
                                                   .SetCode(authCode)
                                                   .SetRedirectUri("http://gamesparks.com/oauth2callback")
                                                   .SetDisplayName(GooglePlayGames.PlayGamesPlatform.Instance.GetUserDisplayName())
                                                   .SetDoNotLinkToCurrentPlayer(false).SetSwitchIfPossible(false).Send((googleAuthResponse) =>
                                                   {

                                                       if (!googleAuthResponse.HasErrors)
                                                       {
                                                           PlayerBinaryDataManager.PlayerData.PlayerID = googleAuthResponse.UserId;
                                                           PlayerBinaryDataManager.PlayerData.PlayerName = googleAuthResponse.DisplayName;
                                                           PlayerBinaryDataManager.SaveBinaryPrefs();
                                                           Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.GS_AuthentificationDone);
                                                           Singleton<Dispather>.GetInstance().PlayerServices.Login();
                                                       }
                                                   });
                                               });
                                   });
                            });
                    }
                });
            }

            // This timer starts at the same time as the reconnect attempt: five seconds, or ten on
            // the fresh sign-in path (still signing in here), which asks for its auth code only
            // after five. If the SDK is still unavailable or unauthenticated then, the app shows an
            // error and quits.
            WaitFor(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated() ? 5.0f : 10.0f, () =>
             {
                 // Clearing the guard lets a later read of ConnectedNow start a new attempt if the
                 // SDK drops again.
                 _Reconnecting = false;
                 // Judges recovery by SDK state at this moment, not by whether the request chain
                 // finished. If the SDK reconnects on its own within the delay, the attempt also
                 // counts as successful.
                 if (!GS.Instance.Available || !GS.Instance.Authenticated)
                 {
                     _ConnectedNow = false;
                     Singleton<RuntimeUIManager>.GetInstance().Error("Connection lost", null);
                     Application.Quit();
                 }
                 else
                 {
                     // Dispatches GS_AuthentificationDone again even if the chain already did,
                     // then hides the loader shown when the attempt started.
                     Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.GS_AuthentificationDone);
                     Singleton<PlayServices>.GetInstance().HideLoader();
                 }
             });

           
        }
    }
    /// <summary>
    /// Runs the callback once after the delay, through a coroutine on this MonoBehaviour.
    /// WaitForSeconds counts scaled time, so with Time.timeScale at 0 the callback waits until time
    /// runs again. Disabling or destroying the object stops the pending coroutine.
    /// </summary>
    void WaitFor(float delay,System.Action onTimer)
    {
        Debug.Log("Wait for " + delay);
        StartCoroutine(WaitForIE(delay,onTimer));
    }
    IEnumerator WaitForIE(float delay, System.Action onTimer)
    {
        Debug.Log("Wait start");
        yield return new WaitForSeconds(delay);
        Debug.Log("Wait end");

        // A null callback is allowed and only produces the log lines.
        if (onTimer != null)
            onTimer();
    }
    /// <summary>
    /// Reports raw SDK availability. Unlike ConnectedNow, it ignores authentication and the local
    /// flag and has no side effect.
    /// </summary>
    public bool Available
    {
        get { return GameSparks.Core.GS.Instance.Available; }
    }

    /// <summary>
    /// Sends the stored display name, username and password. The outcome is handled in
    /// RegistrationCallback, and a successful registration does not log in by itself.
    /// </summary>
    public void Register()
    {
        new RegistrationRequest().SetDisplayName(PlayerBinaryDataManager.PlayerData.PlayerName)
            .SetUserName(PlayerBinaryDataManager.PlayerData.UserName)
                .SetPassword(PlayerBinaryDataManager.PlayerData.PlayerPass)
            .Send(RegistrationCallback);
    }
    /// <summary>
    /// Both branches save prefs. A failure always dispatches GS_RegistrationFailed and logs the raw
    /// error JSON. Only the TAKEN case also raises RegisterError and turns off AutoLogin.
    /// </summary>
    void RegistrationCallback(RegistrationResponse response)
    {
        if (response.HasErrors)
        {
          
            Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.GS_RegistrationFailed);
            Singleton<Dispather>.GetInstance().Logger.WriteLog( response.Errors.JSON);
            // JsonUtility fills USERNAME from a top-level field of the same name. If the errors
            // carry no such field, it stays null and the TAKEN check is false.
            JSON_reg_Error err = JsonUtility.FromJson<JSON_reg_Error>(response.Errors.JSON);
            if (err.USERNAME == "TAKEN")
            {
                if (RegisterError != null)
                {
                    RegisterError("Login Already taken");
                }
                PlayerBinaryDataManager.PlayerData.AutoLogin = false;
            }
            PlayerBinaryDataManager.SaveBinaryPrefs();
        }
        else
        {

            Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.GS_RegistrationDone);
            Singleton<Dispather>.GetInstance().Logger.WriteLog("Registration done");
            PlayerBinaryDataManager.SaveBinaryPrefs();
        }
    }

    /// <summary>
    /// Shape of the error JSON read by AutentificationCallback: a top-level DETAILS string.
    /// </summary>
    public class JSON_auth_Error
    {
      public string DETAILS;
    }
    /// <summary>
    /// Marks the session connected locally without a server request, raises Connected, then
    /// refreshes account data and the store. Setting the flag first means later ConnectedNow reads
    /// begin checking SDK state.
    /// </summary>
    public void Authentificate()
    {
        _ConnectedNow = true;

        if (Connected != null)
        {
            Connected();
        }

        RefreshUserData(null);
    }

    /// <summary>
    /// Sends two independent requests. The callback is tied only to the account-details reply, so
    /// it can run before StoreList has been refilled.
    /// </summary>
    public void RefreshUserData(System.Action callback)
    {
        new AccountDetailsRequest().Send((details) =>
        {
            // A failed request keeps the previous details; the callback still runs.
            if (!details.HasErrors)
            Details = details;
            if(callback!=null)
            callback();
        });
        new ListVirtualGoodsRequest().Send((list) =>
        {
            // Clearing before refilling drops goods missing from the new response instead of
            // keeping stale entries.
            StoreList.Clear();
            foreach (var I in list.VirtualGoods)
            {
                StoreList.Add(I);
            }
        });
    }

    /// <summary>
    /// Shape of the registration error JSON: a top-level USERNAME string.
    /// </summary>
    public class JSON_reg_Error
    {
        public string USERNAME;
    }
    /// <summary>
    /// Logs "Deprecated" as an error on every call, yet Login still passes it. UNRECOGNISED and
    /// LOCKED each raise a message and turn off AutoLogin. Any other detail only signals and logs.
    /// On success it stores the player's name and id, saves, signals and refreshes.
    /// </summary>
    void AutentificationCallback(AuthenticationResponse response)
    {
        Debug.LogError("Deprecated");
        if (response.HasErrors)
        {
            Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.GS_AuthentificationFailed);
            Singleton<Dispather>.GetInstance().Logger.WriteLog(response.Errors.JSON);
            JSON_auth_Error err = JsonUtility.FromJson<JSON_auth_Error>(response.Errors.JSON);
            if (err.DETAILS == "UNRECOGNISED")
            {
                if (AuthentificationError != null)
                {
                    AuthentificationError("Invalid username and/or password");
                } 
                PlayerBinaryDataManager.PlayerData.AutoLogin = false;
            }
            if (err.DETAILS == "LOCKED")
            {
                if (AuthentificationError != null)
                {
                    AuthentificationError("Account temporary locked");
                }
                PlayerBinaryDataManager.PlayerData.AutoLogin = false;
            }
            PlayerBinaryDataManager.SaveBinaryPrefs();
        }
        else
        {
            PlayerBinaryDataManager.PlayerData.PlayerName = response.DisplayName;
            PlayerBinaryDataManager.PlayerData.PlayerID = response.UserId;
            Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.GS_AuthentificationDone);

            Singleton<Dispather>.GetInstance().Logger.WriteLog("Authentification done");
            PlayerBinaryDataManager.SaveBinaryPrefs();
            RefreshUserData(null);

            new ListVirtualGoodsRequest().Send((list) =>
            {
                StoreList.Clear();
                foreach (var I in list.VirtualGoods)
                {
                    StoreList.Add(I);
                }
            });
        }





    }

    #endregion

    #region game request
    public enum EventIDs
    {
        KillZombie,
        CompleteLevel,
        CompleteArena
    }

    /// <summary>
    /// Sends a key-only event. The ConnectedNow check can itself start a reconnect attempt.
    /// </summary>
    public void Event(string key)
    {
        if (!ConnectedNow)
            return;
        new LogEventRequest().SetEventKey(key).Send(LogEventCallback);
    }

    /// <summary>
    /// Maps each attribute by its runtime type. A boxed value matches only its exact type, so 3
    /// goes through the int overload and 3L through the long one. Values of other types, such as
    /// float or bool, are left out of the request.
    /// </summary>
    public void EventAttributed(string key, Dictionary<string, object> attributes)
    {
        if (!ConnectedNow)
            return;
        LogEventRequest request = new LogEventRequest();

        request = request.SetEventKey(key);
        foreach (var I in attributes)
        {
            if (I.Value is string)
            {
                request = request.SetEventAttribute(I.Key, (string)I.Value);
            }
            if (I.Value is int)
            {
                request = request.SetEventAttribute(I.Key, (int)I.Value);
            }
            if (I.Value is long)
            {
                request = request.SetEventAttribute(I.Key, (long)I.Value);
            }
            if (I.Value is List<string>)
            {
                request = request.SetEventAttribute(I.Key, (List<string>)I.Value);
            }
            if (I.Value is List<int>)
            {
                request = request.SetEventAttribute(I.Key, (List<int>)I.Value);
            }
            if (I.Value is List<long>)
            {
                request = request.SetEventAttribute(I.Key, (List<long>)I.Value);
            }
        }
        request.Send(LogEventCallback);
    }

    /// <summary>
    /// Unlike Event and EventAttributed, this method and the stat and item methods below send
    /// without a ConnectedNow check and discard the response.
    /// </summary>
    public void SendLevelStart()
    {
        new LogEventRequest_LevelStart().Send((resp) => { });
    }
    /// <summary>
    /// All ten statistics are passed as long values into one LogEventRequest_Stat.
    /// </summary>
    public void SendLevelEnd(long hits, long time, long bites, long level, long kills, long shots, long health, long armshots, long legshots, long headshots)
    {
        new LogEventRequest_Stat()
            .Set_Hits(hits)
            .Set_Time(time)
            .Set_Bites(bites)
            .Set_Level(level)
            .Set_Kills(kills)
            .Set_Shots(shots)
            .Set_Health(health)
            .Set_Armshots(armshots)
            .Set_Legshots(legshots)
            .Set_Headshots(headshots)
            .Send((resp) => { });
    }
    /// <summary>
    /// The refresh is sent right after the event, without waiting for its response. Details can
    /// therefore still show the count from before the server processed the event. UseGrenade,
    /// CollectMedkit and UseMedkit follow the same pattern.
    /// </summary>
    public void CollectGrenade()
    {
        new LogEventRequest_CollectGrenade().Send((resp) => { });
        RefreshUserData(null);
    }
    public void UseGrenade()
    {
        new LogEventRequest_UseGrenade().Send((resp) => { });
        RefreshUserData(null);
    }
    public void CollectMedkit()
    {
        new LogEventRequest_CollectMedkit().Send((resp) => { });
        RefreshUserData(null);
    }
    public void UseMedkit()
    {
        new LogEventRequest_UseMedkit().Send((resp) => { });
        RefreshUserData(null);
    }

    /// <summary>
    /// Writes the error JSON on failure, or the whole response JSON on success, to Dispather's
    /// logger.
    /// </summary>
    void LogEventCallback(LogEventResponse response)
    {
        if (response.HasErrors)
        {
            Singleton<Dispather>.GetInstance().Logger.WriteLog(response.Errors.JSON);
        }
        else
        {
            Singleton<Dispather>.GetInstance().Logger.WriteLog(response.BaseData.JSON);
        }
    }
    /// <summary>
    /// Same result as ConnectedNow, including the reconnect side effect.
    /// </summary>
    public bool AlreadyConnected()
    {
        return ConnectedNow;
    }

   

    void  InitOnAwake()
    {
    }
    IEnumerator LoginAtStart()
    {
      
         yield return null;
    }

    public class Error
    {
        public string verificationError;
    }
    /// <summary>
    /// With no network, this logs out locally and stops. Otherwise a credential request goes out
    /// only when both the stored username and password are non-empty. Authentificate runs
    /// immediately afterwards, without waiting for the response, so the session is marked connected
    /// at once.
    /// </summary>
    public void Login()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Logout();
            return;
        }
        if (PlayerBinaryDataManager.PlayerData.UserName.Length > 0 && PlayerBinaryDataManager.PlayerData.PlayerPass.Length > 0)
            new AuthenticationRequest().SetUserName(PlayerBinaryDataManager.PlayerData.UserName).SetPassword(PlayerBinaryDataManager.PlayerData.PlayerPass).Send(AutentificationCallback);
        Authentificate();
    }

    /// <summary>
    /// Local only: no server request is sent. It clears the flag and raises Disconnected if
    /// anything is assigned.
    /// </summary>
    public void Logout()
    {
        _ConnectedNow = false;
        if (Disconnected != null)
            Disconnected();
    }

    /// <summary>
    /// Chooses the action from ConnectedNow, so the read itself can start a reconnect before the
    /// toggle.
    /// </summary>
    public void LoginLogout()
    {
        if (ConnectedNow)
            Logout();
        else
            Login();
    }

    /// <summary>
    /// GameSparks has no achievements screen of its own: this refreshes the earned list.
    /// </summary>
    public void ShowAchievements()
    {
        Singleton<Dispather>.GetInstance().Achievements.LoadAchievements();
    }

    /// <summary>
    /// Returns the cached local name, which the authentication callbacks overwrite.
    /// </summary>
    public string GetPlayerName()
    {
            return PlayerBinaryDataManager.PlayerData.PlayerName;
    }

    public string GetPlayerID()
    {
        return PlayerBinaryDataManager.PlayerData.PlayerID;
    }

    /// <summary>
    /// Plain delegate properties, so assigning one replaces any previous handler. Authentificate
    /// and Logout invoke them only when they are non-null.
    /// </summary>
    public System.Action Connected
    {
        get;
        set;
    }

    public System.Action Disconnected
    {
        get;
        set;
    }

    /// <summary>
    /// Buys one unit using currency type 1. Both outcomes refresh account data first and pass the
    /// caller's callback to that refresh. onSuccess or onFailed therefore runs only after the
    /// details reply, when Details reflects the purchase result.
    /// </summary>
    public void Purchase(string SKU, System.Action onSuccess, System.Action onFailed)
    {
        new BuyVirtualGoodsRequest().SetShortCode(SKU).SetQuantity(1).SetCurrencyType(1)
            .Send((response) => {
                if (response.HasErrors)
                {
                    RefreshUserData(onFailed);
                }
                else
                {
                    RefreshUserData(onSuccess);
                }
                });
    }

    /// <summary>
    /// Sends the Google Play signature and signed data, with unique transaction by player set. Each
    /// result is only logged; nothing is returned to the caller.
    /// </summary>
    public void TransferPurchase(string signature, string data)
    {
        new GooglePlayBuyGoodsRequest().SetSignature(signature).SetSignedData(data).SetUniqueTransactionByPlayer(true)
            .Send((goodResponse) =>
            {
                if (goodResponse.HasErrors)
                {
                    // verificationError is read as a string, so the cases compare text. A code
                    // outside "1" to "5", or a missing field, matches no case and writes no log
                    // line.
                    Error err = JsonUtility.FromJson<Error>(goodResponse.Errors.JSON);
                    switch (err.verificationError)
                    {
                        case "1":
                            Singleton<Dispather>.GetInstance().Logger.WriteLog("No matching virtual good can be found");
                            break;
                        case "2":
                            Singleton<Dispather>.GetInstance().Logger.WriteLog("The signature does not match the signed data");
                            break;
                        case "3":
                            Singleton<Dispather>.GetInstance().Logger.WriteLog("There was an error connecting to the google play service");
                            break;
                        case "4":
                            Singleton<Dispather>.GetInstance().Logger.WriteLog("The google play public key is not configured against the game");
                            break;
                        case "5":
                            Singleton<Dispather>.GetInstance().Logger.WriteLog("The orderId in the signedData has previously been processed");
                            break;
                    }
                }
                else
                {
                    Singleton<Dispather>.GetInstance().Logger.WriteLog("Sucessful transfer");
                }
            });
    }
    #endregion
}
