// Stand-in for GameSparks.Api.Requests (GameSparks SDK): the request builders the game sends.
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
    {
        public DeviceAuthenticationRequest() : base(".DeviceAuthenticationRequest")
        {
            // The device id comes from the settable GSServer.DeviceId, not from the platform's
            // device identifier as in the SDK.
            request.Set("deviceId", GSServer.DeviceId);
        }
    }

    public class AuthenticationRequest : GSTypedRequest<AuthenticationRequest, AuthenticationResponse>
    {
        public AuthenticationRequest() : base(".AuthenticationRequest")
        {
        }

        public AuthenticationRequest SetUserName(string userName)
        {
            return Set("userName", userName);
        }

        public AuthenticationRequest SetPassword(string password)
        {
            return Set("password", password);
        }
    }

    public class RegistrationRequest : GSTypedRequest<RegistrationRequest, RegistrationResponse>
    {
        public RegistrationRequest() : base(".RegistrationRequest")
        {
        }

        public RegistrationRequest SetDisplayName(string displayName)
        {
            return Set("displayName", displayName);
        }

        public RegistrationRequest SetUserName(string userName)
        {
            return Set("userName", userName);
        }

        public RegistrationRequest SetPassword(string password)
        {
            return Set("password", password);
        }
    }

    public class GooglePlayConnectRequest : GSTypedRequest<GooglePlayConnectRequest, AuthenticationResponse>
    {
        public GooglePlayConnectRequest() : base(".GooglePlayConnectRequest")
        {
        }

        public GooglePlayConnectRequest SetCode(string code)
        {
            return Set("code", code);
        }

        public GooglePlayConnectRequest SetRedirectUri(string redirectUri)
        {
            return Set("redirectUri", redirectUri);
        }

        public GooglePlayConnectRequest SetDisplayName(string displayName)
        {
            return Set("displayName", displayName);
        }

        public GooglePlayConnectRequest SetDoNotLinkToCurrentPlayer(bool doNotLink)
        {
            return Set("doNotLinkToCurrentPlayer", doNotLink);
        }

        public GooglePlayConnectRequest SetSwitchIfPossible(bool switchIfPossible)
        {
            return Set("switchIfPossible", switchIfPossible);
        }
    }

    public class AccountDetailsRequest : GSTypedRequest<AccountDetailsRequest, AccountDetailsResponse>
    {
        public AccountDetailsRequest() : base(".AccountDetailsRequest")
        {
        }
    }

    public class ListVirtualGoodsRequest : GSTypedRequest<ListVirtualGoodsRequest, ListVirtualGoodsResponse>
    {
        public ListVirtualGoodsRequest() : base(".ListVirtualGoodsRequest")
        {
        }
    }

    public class BuyVirtualGoodsRequest : GSTypedRequest<BuyVirtualGoodsRequest, BuyVirtualGoodResponse>
    {
        public BuyVirtualGoodsRequest() : base(".BuyVirtualGoodsRequest")
        {
        }

        public BuyVirtualGoodsRequest SetShortCode(string shortCode)
        {
            return Set("shortCode", shortCode);
        }

        public BuyVirtualGoodsRequest SetQuantity(long quantity)
        {
            return Set("quantity", quantity);
        }

        public BuyVirtualGoodsRequest SetCurrencyType(long currencyType)
        {
            return Set("currencyType", currencyType);
        }
    }

    public class GooglePlayBuyGoodsRequest : GSTypedRequest<GooglePlayBuyGoodsRequest, BuyVirtualGoodResponse>
    {
        public GooglePlayBuyGoodsRequest() : base(".GooglePlayBuyGoodsRequest")
        {
        }

        public GooglePlayBuyGoodsRequest SetSignature(string signature)
        {
            return Set("signature", signature);
        }

        public GooglePlayBuyGoodsRequest SetSignedData(string signedData)
        {
            return Set("signedData", signedData);
        }

        public GooglePlayBuyGoodsRequest SetUniqueTransactionByPlayer(bool unique)
        {
            return Set("uniqueTransactionByPlayer", unique);
        }
    }

    public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
    {
        public LogEventRequest() : base(".LogEventRequest")
        {
        }

        public LogEventRequest SetEventKey(string eventKey)
        {
            return Set("eventKey", eventKey);
        }

        /// <summary>
        /// Only string, long and list values are taken here, while the SDK's LogEventRequest also
        /// takes GSData attributes.
        /// </summary>
        public LogEventRequest SetEventAttribute(string key, string value)
        {
            return Set(key, value);
        }

        public LogEventRequest SetEventAttribute(string key, long value)
        {
            return Set(key, value);
        }

        public LogEventRequest SetEventAttribute(string key, List<string> value)
        {
            return Set(key, new List<string>(value));
        }

        public LogEventRequest SetEventAttribute(string key, List<int> value)
        {
            return Set(key, new List<int>(value));
        }

        public LogEventRequest SetEventAttribute(string key, List<long> value)
        {
            return Set(key, new List<long>(value));
        }
    }

    public class AroundMeLeaderboardRequest : GSTypedRequest<AroundMeLeaderboardRequest, AroundMeLeaderboardResponse>
    {
        public AroundMeLeaderboardRequest() : base(".AroundMeLeaderboardRequest")
        {
        }

        public AroundMeLeaderboardRequest SetLeaderboardShortCode(string shortCode)
        {
            return Set("leaderboardShortCode", shortCode);
        }

        public AroundMeLeaderboardRequest SetEntryCount(long entryCount)
        {
            return Set("entryCount", entryCount);
        }
    }

    public class ListAchievementsRequest : GSTypedRequest<ListAchievementsRequest, ListAchievementsResponse>
    {
        public ListAchievementsRequest() : base(".ListAchievementsRequest")
        {
        }
    }
}
