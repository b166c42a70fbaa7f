/*
 * Each test loads the main menu through the shared World base and drives the game with string
 * commands passed to Do. It then checks the providers held by the Dispather singleton, the save
 * read back through PlayerBinaryDataManager, captured log text and the screen dump. Server-side
 * state in GSServer (reachability, starting balance, virtual goods, achievements, device id) is
 * set before Menu, because the login and the shop setup run during Menu's wait. Tests that change
 * process-wide state (system language, ad result, environment variables) restore it in finally
 * blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using GameSparks.Api.Requests;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;
using Analytics = UnityEngine.Analytics.Analytics;

/// <summary>Issue 3: Dispather's providers, online login, purchases, ads, analytics, logging.</summary>
public class ServicesTests : World
{
    /// <summary>
    /// Every message text Unity logs while this instance lives; xUnit builds a new instance per
    /// test, so each test searches only its own messages.
    /// </summary>
    readonly List<string> logs = new List<string>();

    public ServicesTests()
    {
        // The store controller is a static field of the game's own class and survives
        // Engine.Reset as in Unity; each test here starts as a fresh install.
        typeof(UnityShop).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // Only the message text is kept; the stack trace and log type are dropped, so Logged can
        // match on text alone.
        Application.logMessageReceived += (text, trace, type) => logs.Add(text);
    }

    // Loads the menu and steps past the splash (the licence check requests the quit; the test host goes on).
    static void Menu()
    {
        SceneManager.LoadScene("_MainMenu");
        Do("wait 5");
    }

    static Dispather Services
    {
        // Tests switch implementations through its Current* properties; Shop, Ad, Logger and the
        // other properties then return the selected one, as the IsType checks show.
        get { return Singleton<Dispather>.GetInstance(); }
    }

    bool Logged(string text)
    {
        // Substring match over every captured message: true if any one contains the text anywhere,
        // so a log line may carry extra words around it.
        return logs.Exists(l => l.Contains(text));
    }

    [Fact]
    public void StartUpLogsProvidersInitialisesAnalyticsAndTheStore()
    {
        Menu();

        // Each string pairs a provider role with the implementation logged at startup and is
        // matched exactly as written, spacing included; passing it as the message names the
        // missing entry on failure.
        foreach (string line in new[] { "Logger - DebugLogger", "Ad -AdMediator", "Analytics - UnityAnalytics", "Leaderboards - GameSparksLeaderboards", "PlayServices - GameSparksServices", "Achievements - GameSparksAchievements", "Shop - UnityGSShop" })
            Assert.True(Logged(line), line);
        // The menu view is the first analytics event recorded, so nothing is sent before it.
        Assert.Equal("Main Menu", Analytics.Events[0].Key);
        // UnityGSShop is the default under English, the language the next test restores in its
        // finally block.
        Assert.IsType<UnityGSShop>(Services.Shop);
        Assert.True(Services.Shop.Loaded);
        Assert.True(Logged("Shop Initialized"));
    }

    [Fact]
    public void DeviceLanguageOutsideAllowedCountriesSelectsThePlainUnityShop()
    {
        Application.SetSystemLanguage((SystemLanguage)6); // Chinese in Unity, a language the game never names
        // The language is restored even when an assertion fails, so the default-shop test above
        // still sees English if it runs later in the same process.
        try
        {
            Menu();
            Assert.IsType<UnityShop>(Services.Shop);
            Assert.True(Logged("Shop - UnityShop"));
        }
        finally
        {
            Application.SetSystemLanguage(SystemLanguage.English);
        }
    }

    [Fact]
    public void DeviceLogsInAtStartAndSavesThePlayer()
    {
        Menu();

        // This log line shows the device authentication finished within Menu's five-second wait.
        Assert.True(Logged("Dispatch GS_AuthentificationDone"));
        Assert.True(Services.PlayerServices.ConnectedNow);
        PlayerBinaryDataManager.Prefs = null; // read back from the save file
        // Both values are read through the save, so they show the login result was written to the
        // file and not only held in memory.
        Assert.Equal("player-1", PlayerBinaryDataManager.PlayerData.PlayerID);
        Assert.Equal("Online", PlayerBinaryDataManager.PlayerData.PlayerName);

        // A save holding a type the game never stores is refused, not built.
        PlayerBinaryDataManager.SetBinaryValue("Version", new Version(1, 0));
        PlayerBinaryDataManager.SaveBinaryPrefs();
        // Without clearing the cache, the read would be served from memory and would never
        // deserialise the stored entry.
        PlayerBinaryDataManager.Prefs = null;
        Assert.Throws<SerializationException>(() => PlayerBinaryDataManager.PlayerData.PlayerID);
    }

    [Fact]
    public void DroppedConnectionReconnectsOnceAndQuitsOnlyWhenItStaysDown()
    {
        Menu();
        // Down 5.5 s while not signed in to Google Play: the fresh sign-in asks for its code after 5 s and connects.
        GSServer.Reachable = false;
        // ConnectedNow follows reachability at once, with no waiting.
        Assert.False(Services.PlayerServices.ConnectedNow);
        Do("wait 5.5");
        GSServer.Reachable = true;
        Do("wait 6");
        Assert.DoesNotContain("Connection lost", Do("screen"));
        Assert.True(Services.PlayerServices.ConnectedNow);

        // Down for good: three events read the state while it is down; one reconnect and one error follow.
        GSServer.Reachable = false;
        for (int i = 0; i < 3; i++)
            Services.PlayerServices.Event("KillZombie");
        Do("wait 6");
        // Split returns one more piece than there are matches, so 2 means exactly one "Connection
        // lost": three events while down give one error, not three.
        Assert.Equal(2, Do("screen").Split("Connection lost").Length);
    }

    [Fact]
    public void UnreachableServerRetriesThenShowsErrorAndReconnectLogsIn()
    {
        // Set before Menu so the very first login attempt already fails.
        GSServer.Reachable = false;
        Menu();
        // First check 5 s after start, then one a second; the fifth failure shows the error.
        Do("wait 3.5");
        Assert.DoesNotContain("Internet connection problem", Do("screen"));
        // Worked timing: Menu's wait 5 plus 3.5 gives t = 8.5, with checks at 5, 6, 7 and 8
        // failing (four); another 1.5 reaches t = 10, past the check at 9, which is the fifth
        // failure.
        Do("wait 1.5");

        Assert.Contains("Internet connection problem", Do("screen"));
        // An empty PlayerID means no login result was saved while the server was down.
        Assert.Equal(string.Empty, PlayerBinaryDataManager.PlayerData.PlayerID);

        GSServer.Reachable = true;
        // OK dismisses the error dialog, Reconnect starts a new login, and one second is enough
        // for it to finish.
        Do("click OK", "click Reconnect", "wait 1");
        Assert.DoesNotContain("Internet connection problem", Do("screen"));
        Assert.Equal("player-1", PlayerBinaryDataManager.PlayerData.PlayerID);
        Assert.True(Services.PlayerServices.ConnectedNow);
    }

    [Fact]
    public void BuyingAWeaponWithCoinsLowersTheBalanceOnTheServer()
    {
        // Balance and goods are set before Menu, so the shop loads them from the server when it
        // opens.
        GSServer.StartingBalance = 1000;
        GSServer.AddVirtualGood("weapon_ar_ak47", "AK-47", 300);
        Menu();
        Do("click Shop", "wait 1", "click Item#3", "wait 1");
        // The AK-47's 300 price appears quoted in the screen dump once Item#3 is selected.
        Assert.Contains("\"300\"", Do("screen"));

        Do("click BuyButton", "wait 1");

        Assert.True(Services.Shop.CheckIAP("weapon_ar_ak47"));
        // 1000 − 300 = 700, both as the shop reports it and as the balance label shows it.
        Assert.Equal(700, Services.Shop.GetBalance());
        Assert.Contains("BalanceText \"700\"", Do("screen"));
    }

    [Fact]
    public void NotEnoughCoinsLeavesBalanceAndGoodsUnchanged()
    {
        GSServer.StartingBalance = 100;
        GSServer.AddVirtualGood("weapon_ar_ak47", "AK-47", 300);
        Menu();
        Do("click Shop", "wait 1", "click Item#3", "wait 1", "click BuyButton", "wait 1");

        // With 100 against a price of 300 the purchase is refused: no good, no debit, and the
        // button still reads "Buy".
        Assert.False(Services.Shop.CheckIAP("weapon_ar_ak47"));
        Assert.Equal(100, Services.Shop.GetBalance());
        Assert.Contains("BuyButtonText \"Buy\"", Do("screen"));
    }

    [Fact]
    public void CoinPackThroughBillingEndsUnpaidUntilTheStoreConfirmsIt()
    {
        GSServer.StartingBalance = 50;
        GSServer.AddVirtualGood("currency_lite_pack", "Lite pack", 0);
        Menu();
        Do("click Shop", "wait 1", "click Canvas/TopRow/Balance/PlusButton/Button", "wait 1");
        Assert.Contains("BuyCoinsWindow", Do("screen"));

        Do("click currency_lite_pack", "wait 1");
        // Clicking the pack goes to the store, whose result here is a declined payment; the window
        // closes and the balance stays at 50.
        Assert.True(Logged("OnPurchaseFailed: FAIL. Product: 'currency_lite_pack', PurchaseFailureReason: PaymentDeclined"));
        Assert.DoesNotContain("BuyCoinsWindow", Do("screen"));
        Assert.Equal(50, Services.Shop.GetBalance());

        // Only the test's own store confirmation pays: the receipt goes to the server.
        UnityPurchasing.TestCompletePurchase("currency_lite_pack");
        Do("wait 1");
        // Only this log line is checked; the balance itself is not asserted after the transfer.
        Assert.True(Logged("Sucessful transfer"));
    }

    [Theory]
    [InlineData(Dispather.AdProviders.Mediator, ShowResult.Finished, 3)]
    [InlineData(Dispather.AdProviders.Mediator, ShowResult.Skipped, 0)]
    [InlineData(Dispather.AdProviders.Dummy, ShowResult.Finished, 3)]
    [InlineData(Dispather.AdProviders.Admob, ShowResult.Finished, 0)]
    public void RewardedAdForGrenadesAddsThemToTheSave(Dispather.AdProviders provider, ShowResult result, int grenades)
    {
        // TestResult is static, so the finally block puts back Finished, the value the other cases
        // and tests expect.
        Advertisement.TestResult = result;
        try
        {
            Menu();
            // Switched after Menu, so startup still ran with the default ad provider.
            Services.CurrentAd = provider;
            Do("click Shop", "wait 1", "click Canvas/TopRow/GrenadesButton/PlusButton/Button", "wait 1");
            Assert.Contains("GetItemsWindow", Do("screen"));

            Do("click GetItems/GetItemsWindow/Content/Buttons/ByAd/Button", "wait 2");

            // Time scale is back at 1 in every case, including skipped and unrewarded ads.
            Assert.Equal(1f, Time.timeScale);
            Assert.DoesNotContain("GetItemsWindow", Do("screen"));
            PlayerBinaryDataManager.Prefs = null; // read back from the save file
            Assert.Equal(grenades, PlayerBinaryDataManager.WeaponsData.Grenades);
        }
        finally
        {
            Advertisement.TestResult = ShowResult.Finished;
        }
    }

    // Opens the GameSparks canvas: the first Account click logs the device player out, the second opens it.
    static void OpenAccount(string panel)
    {
        Do("click Account", "click Account", "wait 1", "click " + panel, "wait 1");
    }

    [Fact]
    public void RegisterThenLogInWithUserNameAndPassword()
    {
        Menu();
        OpenAccount("ShowRegister");
        // Both password fields match; the form's disappearance below shows the registration was
        // accepted.
        Do("set Register_Name Zed", "set Register_Login zed", "set Register_Pass pw", "set Register_Pass2 pw", "click RegisterOK", "wait 1");
        Assert.DoesNotContain("Register_Login", Do("screen"));

        OpenAccount("ShowLogin");
        Do("set Login_Login zed", "set Login_Pass pw", "click LoginOK", "wait 1");

        Assert.DoesNotContain("Login_Login", Do("screen"));
        // player-2 shows the registration made a new server player, separate from the device's
        // player-1, and logging in switched the save to it.
        Assert.Equal("player-2", PlayerBinaryDataManager.PlayerData.PlayerID);
        Assert.Equal("Zed", PlayerBinaryDataManager.PlayerData.PlayerName);
        Assert.True(Services.PlayerServices.ConnectedNow);
    }

    [Fact]
    public void TakenUserNameAndWrongPasswordShowTheCanvasError()
    {
        Menu();
        OpenAccount("ShowRegister");
        Do("set Register_Name Zed", "set Register_Login zed", "set Register_Pass pw", "set Register_Pass2 pw", "click RegisterOK", "wait 1");
        OpenAccount("ShowRegister");
        Do("set Register_Name Zed", "set Register_Login zed", "set Register_Pass pw", "set Register_Pass2 pw", "click RegisterOK", "wait 1");
        // The second registration with the same login gets the server's error on the canvas.
        Assert.Contains("Login Already taken", Do("screen"));

        Do("click ErrorOK", "click RegisterBack", "click ShowLogin", "set Login_Login zed", "set Login_Pass bad", "click LoginOK", "wait 1");
        Assert.Contains("Invalid username and/or password", Do("screen"));
        // A failed login leaves AutoLogin off in the save.
        Assert.False(PlayerBinaryDataManager.PlayerData.AutoLogin);
    }

    [Fact]
    public void LinkingGooglePlayConnectsTheGoogleAccount()
    {
        Menu();
        Do("click LinkGooglePlay", "wait 5");

        Assert.Equal("Google Player", PlayerBinaryDataManager.PlayerData.PlayerName);
        // The name changes to the Google one while the id stays player-1, so the Google account is
        // joined to the existing device player.
        Assert.Equal("player-1", PlayerBinaryDataManager.PlayerData.PlayerID);
        Assert.True(Services.PlayerServices.ConnectedNow);

        // Asked for while signed out, the auth token comes once the sign-in has completed.
        Singleton<GPGHelper>.GetInstance().Logout();
        string token = null;
        // The token stays null until the callback runs, so a non-null token shows the request was
        // kept while signed out and answered later.
        Singleton<GPGHelper>.GetInstance().GetAuthToken(t => token = t);
        Do("wait 1");
        Assert.NotNull(token);
    }

    [Fact]
    public void LoginWithLinkGPGTransfersStorePurchasesToTheServer()
    {
        GSServer.AddVirtualGood("weapon_ar_ak47", "AK-47", 300);
        Menu();
        OpenAccount("ShowRegister");
        Do("set Register_Name Zed", "set Register_Login zed", "set Register_Pass pw", "set Register_Pass2 pw", "click RegisterOK", "wait 1");
        UnityPurchasing.TestCompletePurchase("weapon_ar_ak47"); // bought while logged out: not sent
        OpenAccount("ShowLogin");
        Do("set Login_Login zed", "set Login_Pass pw", "click LinkGPG", "click LoginOK", "wait 1");

        Assert.True(Logged("Sucessful transfer"));
        // Exactly one AK-47 reached the server's account details through the transfer made on
        // login.
        Assert.Equal(1, Singleton<GameSparksServices>.GetInstance().Details.VirtualGoods.GetInt("weapon_ar_ak47"));
        // The loader is gone, so the login flow finished.
        Assert.DoesNotContain("Loader", Do("screen"));
    }

    [Theory]
    [InlineData(Dispather.AdProviders.Admob)]
    [InlineData(Dispather.AdProviders.Unity)]
    public void InterstitialAdCallsBackWhenClosed(Dispather.AdProviders provider)
    {
        Menu();
        Services.CurrentAd = provider;
        Services.Ad.LoadAD();
        Do("wait 1");
        int closed = 0;
        Services.Ad.ShowAD(() => closed++);
        Do("wait 2");
        Services.Ad.ShowAD(() => closed++); // Admob: the ad was used up, none is loaded
        Do("wait 2");

        // Two means each ShowAD call reported closing once, including the call with no ad loaded.
        Assert.Equal(2, closed);
    }

    [Fact]
    public void FileLoggerWritesTheGameLogAsCsv()
    {
        Menu();
        Services.CurrentLogger = Dispather.Loggers.File;
        Do("click GPG_Info");
        Debug.LogError("Error"); // the log is sent on the first error, and later writes go on
        Services.Logger.WriteLog("After the error");
        // The logger's object is destroyed before the file is read, so the read sees the file once
        // the logger is done with it.
        UnityEngine.Object.DestroyImmediate(Singleton<FileLogger>.GetInstance().gameObject);

        string log = File.ReadAllText(Application.persistentDataPath + "/Log.csv");
        // The quote–comma–quote before the message shows it is written as a quoted CSV field that
        // follows another field.
        Assert.Contains("\",\"Dispatch GPG_ShowInfo\"", log);
        Assert.Contains("After the error", log);
    }

    [Fact]
    public void NetworkLoggerSendsTheGameLogToTheConfiguredHost()
    {
        // Port 0 lets the system choose a free port, which is read back from LocalEndpoint for the
        // environment variable.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Environment.SetEnvironmentVariable("NETWORK_LOGGER_HOST", "127.0.0.1");
        Environment.SetEnvironmentVariable("NETWORK_LOGGER_PORT", ((IPEndPoint)listener.LocalEndpoint).Port.ToString());
        try
        {
            Menu();
            Services.CurrentLogger = Dispather.Loggers.Network;
            Do("click GPG_Info");
            Task<TcpClient> accept = listener.AcceptTcpClientAsync();
            // Waits up to 5000 ms for the game's logger to connect.
            Assert.True(accept.Wait(5000));
            using TcpClient peer = accept.Result;
            NetworkStream stream = peer.GetStream();
            // The client connects asynchronously in real time; entries logged before that are queued and sent with the next one.
            for (int i = 0; i < 100 && !stream.DataAvailable; i++)
            {
                // At most 100 rounds of 50 ms (five seconds); each click logs one more entry,
                // which pushes any queued ones out once the client is connected.
                System.Threading.Thread.Sleep(50);
                Do("click GPG_Info");
            }
            stream.ReadTimeout = 5000;
            byte[] buffer = new byte[65536];
            int count = stream.Read(buffer, 0, buffer.Length);

            // The frame's message type is read as a 16-bit value starting at byte 2 of the first
            // read.
            Assert.Equal(NetworkLogger.DebugMsgType.DebugMsg, BitConverter.ToInt16(buffer, 2));
            Assert.Contains("Dispatch GPG_ShowInfo", Encoding.UTF8.GetString(buffer, 0, count));
        }
        finally
        {
            Environment.SetEnvironmentVariable("NETWORK_LOGGER_HOST", null);
            Environment.SetEnvironmentVariable("NETWORK_LOGGER_PORT", null);
            listener.Stop();
        }
    }

    [Fact]
    public void DummyAnalyticsLogsViewsInsteadOfSendingThem()
    {
        Menu();
        Services.CurrentAnalytics = Dispather.AnalyticsEngines.Dummy;
        Do("click Shop", "wait 1");

        Assert.True(Logged("Analytics send view ShopLoad"));
        // The dummy engine writes the view to the log and records no analytics event.
        Assert.DoesNotContain(Analytics.Events, e => e.Key == "ShopLoad");
    }

    [Fact]
    public void DummyPlayServicesLogInFromTheAccountCanvas()
    {
        Menu();
        Services.CurrentPlayerServices = Dispather.PlayerServicesProviders.Dummy;
        // Any login and password are accepted by the dummy provider; three seconds cover its
        // login.
        Do("click Account", "wait 1", "click ShowLogin", "set Login_Login a", "set Login_Pass b", "click LoginOK", "wait 3");

        Assert.True(Services.PlayerServices.ConnectedNow);
        Assert.Equal("CYVERA", Services.PlayerServices.GetPlayerName());
        Assert.DoesNotContain("Loader", Do("screen"));
    }

    [Fact]
    public void DummyShopBuysAtOnce()
    {
        Menu();
        Services.CurrentShop = Dispather.ShopEngines.Dummy;
        // Init is called on the newly selected shop before the purchase.
        Services.Shop.Init();
        Do("click Shop", "wait 1", "click Item#3", "wait 1", "click BuyButton", "wait 1");

        Assert.True(Services.Shop.CheckIAP("weapon_ar_ak47"));
    }

    [Fact]
    public void LeaderboardsPostAndReadTheScore()
    {
        Menu();
        Services.Leaderboards.LoadLeaderboards(null, null); // nothing posted: the player is not on the board
        Do("wait 1");
        // −1 stands for "not on the board" for both score and rank.
        Assert.Equal(-1, Services.Leaderboards.GetCurrentPlayerScore(LeaderboardID.PlayersTop));
        Assert.Equal(-1, Services.Leaderboards.GetCurrentPlayerRank(LeaderboardID.PlayersTop));

        // Ten players score higher, so the ten entries around the player start at rank 2.
        for (int i = 1; i <= 10; i++)
        {
            GSServer.DeviceId = "other-" + i;
            new DeviceAuthenticationRequest().Send(r => { });
            // Each post is made right after authenticating as that device, so the ten scores 1001
            // to 1010 belong to ten different players.
            Services.Leaderboards.PostScore(1000 + i, LeaderboardID.PlayersTop, null);
        }
        GSServer.DeviceId = "standin-device";
        new DeviceAuthenticationRequest().Send(r => { });
        Services.Leaderboards.PostScore(500, LeaderboardID.PlayersTop, null);
        Services.Leaderboards.LoadLeaderboards(null, null);
        Do("wait 1");
        Assert.Equal(500, Services.Leaderboards.GetCurrentPlayerScore(LeaderboardID.PlayersTop));
        // Ten scores above 500 put the player at rank 11.
        Assert.Equal(11, Services.Leaderboards.GetCurrentPlayerRank(LeaderboardID.PlayersTop));
        // Worked: 1010 is rank 1 and 1001 rank 10, so the ten loaded entries are ranks 2 to 11;
        // GetTop reads from those, giving 1009, 1008, 1007 rather than 1010.
        Assert.Equal(new long[] { 1009, 1008, 1007 }, Array.ConvertAll(Services.Leaderboards.GetTop(LeaderboardID.PlayersTop, 3), e => e.Score));

        Services.CurrentLeaderboards = Dispather.LeaderboardsProviders.Dummy;
        // The dummy provider answers GetTop without the server, with "Online" as its first name.
        Assert.Equal("Online", Services.Leaderboards.GetTop(LeaderboardID.PlayersTop, 3)[0].Name);
    }

    [Fact]
    public void AchievementsUnlockOnTheServerAndDummyOnlyLogs()
    {
        GSServer.AddAchievement(AchievementListZD2.achievement_headshot.ToString(), "Headshot");
        Menu();
        string unlocked = null;
        Services.Achievements.AchievementUnlocked = name => unlocked = name;
        Services.Achievements.UnlockAchievement(AchievementListZD2.achievement_headshot);
        Services.PlayerServices.ShowAchievements();
        Do("wait 1");
        // The callback receives the server's display name, not the enum name.
        Assert.Equal("Headshot", unlocked);
        // The list loaded from the server holds the single achievement defined there.
        Assert.Single(Singleton<GameSparksAchievements>.GetInstance().achievementsList);

        Services.CurrentAchievements = Dispather.AchievementsProviders.Dummy;
        Services.PlayerServices.ShowAchievements();
        // With the dummy provider, ShowAchievements only writes this log line.
        Assert.True(Logged("Achievements Loaded"));
    }
}
