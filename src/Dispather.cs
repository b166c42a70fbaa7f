/*
 * Service locator that picks an implementation for each subsystem from enum selector fields. Each
 * property switches on its field on every access and returns that implementation's singleton.
 * InitOnAwake first assigns every selector, then logs each resolved service, then initializes
 * analytics and the shop. Changing a selector later changes what the matching property returns
 * from then on.
 */
using UnityEngine;

public class Dispather: Singleton<Dispather>
{
    public enum Respawners
    {
        ZD2,
        ZD1
    }

    public enum Loggers
    {
        Debug,
        File,
        Network,
    }

    public enum AdProviders
    {
        Mediator,
        Admob,
        Unity,
        Dummy
    }

    public enum AnalyticsEngines
    {
        Unity,
        Dummy
    }

    public enum LeaderboardsProviders
    {
        GameSparks,
        Dummy
    }

    public enum PlayerServicesProviders
    {
        GameSparks,
        Dummy
    }

    public enum AchievementsProviders
    {
        GameSparks,
        Dummy
    }

    public enum ShopEngines
    {
        Unity,
        Dummy
    }

    /// <summary>
    /// These initializers are only defaults, because InitOnAwake reassigns every selector. For
    /// example, the logger starts as Network but becomes Debug after InitOnAwake runs.
    /// </summary>
    public Respawners CurrentRespawner = Respawners.ZD2;
    public Loggers CurrentLogger = Loggers.Network;
    public AdProviders CurrentAd = AdProviders.Mediator;
    public AnalyticsEngines CurrentAnalytics = AnalyticsEngines.Unity;
    public LeaderboardsProviders CurrentLeaderboards = LeaderboardsProviders.GameSparks;
    public PlayerServicesProviders CurrentPlayerServices = PlayerServicesProviders.GameSparks;
    public AchievementsProviders CurrentAchievements = AchievementsProviders.GameSparks;
    public ShopEngines CurrentShop = ShopEngines.Unity;

    /// <summary>
    /// Used only when CurrentShop is Unity. A matching system language selects UnityGSShop, and any
    /// other language selects UnityShop.
    /// </summary>
    public SystemLanguage[] AllowedCountries = { SystemLanguage.Arabic, SystemLanguage.Bulgarian, SystemLanguage.Catalan, SystemLanguage.Czech, SystemLanguage.Danish, SystemLanguage.Dutch, SystemLanguage.English, SystemLanguage.Estonian, SystemLanguage.Faroese, SystemLanguage.Finnish, SystemLanguage.French, SystemLanguage.German, SystemLanguage.Greek, SystemLanguage.Hebrew, SystemLanguage.Icelandic, SystemLanguage.Italian, SystemLanguage.Japanese, SystemLanguage.Latvian, SystemLanguage.Lithuanian, SystemLanguage.Norwegian, SystemLanguage.Polish, SystemLanguage.Romanian, SystemLanguage.Russian, SystemLanguage.SerboCroatian, SystemLanguage.Slovak, SystemLanguage.Slovenian, SystemLanguage.Spanish, SystemLanguage.Swedish, SystemLanguage.Turkish };

    /// <summary>
    /// The selectors are set before any property is read, because the logging, Analytics and Shop
    /// lines below all resolve through them.
    /// </summary>
    protected void InitOnAwake()
    {
        CurrentLogger = Loggers.Debug;
        CurrentAd = AdProviders.Mediator;
        CurrentAnalytics = AnalyticsEngines.Unity;
        CurrentLeaderboards = LeaderboardsProviders.GameSparks;
        CurrentPlayerServices = PlayerServicesProviders.GameSparks;
        CurrentAchievements = AchievementsProviders.GameSparks;
        CurrentShop = ShopEngines.Unity;
        CurrentRespawner = Respawners.ZD2;
        // The object found by FindObjectOfType is passed as the log context, so in the editor the
        // entry can point at the scene object of that type.
        Debug.Log("Respawner - " + Respawner.GetType().ToString() + "\n\n", FindObjectOfType(Respawner.GetType()));
        Debug.Log("Logger - " + Logger.GetType().ToString() + "\n\n", FindObjectOfType(Logger.GetType()));
        Debug.Log("Ad -" + Ad.GetType().ToString() + "\n\n", FindObjectOfType(Ad.GetType()));
        Debug.Log("Analytics - " + Analytics.GetType().ToString() + "\n\n", FindObjectOfType(Analytics.GetType()));
        Debug.Log("Leaderboards - " + Leaderboards.GetType().ToString() + "\n\n", FindObjectOfType(Leaderboards.GetType()));
        Debug.Log("PlayServices - " + PlayerServices.GetType().ToString() + "\n\n", FindObjectOfType(PlayerServices.GetType()));
        Debug.Log("Achievements - " + Achievements.GetType().ToString() + "\n\n", FindObjectOfType(Achievements.GetType()));
        Debug.Log("Shop - " + Shop.GetType().ToString() + "n\n", FindObjectOfType(Shop.GetType()));
        Debug.Log("Signals - " + Signal.GetType().ToString() + "\n\n", FindObjectOfType(Signal.GetType()));
        // Init comes before SendView so that the first view goes through an initialized engine.
        Analytics.Init();
        Analytics.SendView("Main Menu");
        Shop.Init();
    }

    /// <summary>
    /// Both respawner options resolve to RespawnManagerMain, so CurrentRespawner does not change
    /// the result.
    /// </summary>
    public IRespawner Respawner
    {
        get
        {
            switch (CurrentRespawner)
            {
                case Respawners.ZD1:
                    return RespawnManagerMain.GetInstance();
                case Respawners.ZD2:
                    return RespawnManagerMain.GetInstance();
            }
            // This null, like the ones in the other properties, is reached only for a value
            // outside the enum's declared members, such as an integer cast to the enum.
            return null;
        }
    }

    public ILogger Logger
    {
        get
        {
            switch (CurrentLogger)
            {
                case Loggers.Debug:
                    return DebugLogger.GetInstance();
                case Loggers.File:
                    return FileLogger.GetInstance();
                case Loggers.Network:
                    return NetworkLogger.GetInstance();
            }
            return null;
        }
    }
                

    public IAdProvider Ad
    {
        get
        {
            switch (CurrentAd)
            {
                case AdProviders.Admob:
                    return NativeAdmobProvider.GetInstance();
                case AdProviders.Dummy:
                    return DummyAdProvider.GetInstance();
                // The Mediator option returns AdMediator, which delegates to the Admob and Unity
                // providers in turn.
                case AdProviders.Mediator:
                    return AdMediator.GetInstance();
                case AdProviders.Unity:
                    return UnityAdProvider.GetInstance();
            }
            return null;
        }
    }

    public IAnalytics Analytics
    {
        get
        {
            switch (CurrentAnalytics)
            {
                case AnalyticsEngines.Dummy:
                    return DummyAnalytics.GetInstance();
                case AnalyticsEngines.Unity:
                    return UnityAnalytics.GetInstance();
            }
            return null;
        }
    }

    public ILeaderboadrs Leaderboards
    {
        get
        {
            switch (CurrentLeaderboards)
            {
                case LeaderboardsProviders.Dummy:
                    return DummyLeaderboards.GetInstance();
                case LeaderboardsProviders.GameSparks:
                    return GameSparksLeaderboards.GetInstance();
            }
            return null;
        }
    }

    public IPlayerServices PlayerServices
    {
        get
        {
            switch (CurrentPlayerServices)
            {
                case PlayerServicesProviders.Dummy:
                    return DummyPlayServices.GetInstance();
                case PlayerServicesProviders.GameSparks:
                    return GameSparksServices.GetInstance();
            }
            return null;
        }
    }

    public IAchievements Achievements
    {
        get
        {
            switch (CurrentAchievements)
            {
                case AchievementsProviders.Dummy:
                    return DummyAchievements.GetInstance();
                case AchievementsProviders.GameSparks:
                    return GameSparksAchievements.GetInstance();
            }
            return null;
        }
    }

    public IShop Shop
    {
        get
        {
            switch (CurrentShop)
            {
                case ShopEngines.Dummy:
                    return DummyShop.GetInstance();
                case ShopEngines.Unity:
                    // Trace: with systemLanguage English, the loop finds a match and returns
                    // UnityGSShop. With Chinese, which is not in the list, it returns UnityShop.
                    // The loop does not stop early, but the result is the same. The Dummy option
                    // ignores the language.
                    bool allowed = false;
                    foreach (SystemLanguage a in AllowedCountries)
                    {
                        if (Application.systemLanguage == a)
                        {
                            allowed = true;
                        }
                    }
                    if (allowed)
                        return UnityGSShop.GetInstance();
                    return UnityShop.GetInstance();
            }
            return null;
        }
    }

    public ISignals Signal
    {
        get
        {
            // Signal has no selector and always returns the Signals singleton.
            return Signals.GetInstance();
        }
    }
    
}
