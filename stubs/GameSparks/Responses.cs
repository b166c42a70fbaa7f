// Stand-in for GameSparks.Api.Responses (GameSparks SDK): typed views of the server's reply documents.
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class AuthenticationResponse : GSTypedResponse
    {
        public string UserId
        {
            get { return BaseData.GetString("userId"); }
        }

        public string DisplayName
        {
            get { return BaseData.GetString("displayName"); }
        }
    }

    /// <summary>
    /// Unlike the SDK's RegistrationResponse, this class has no typed UserId, DisplayName or
    /// NewPlayer properties, though GSServer still puts those values in BaseData.
    /// </summary>
    public class RegistrationResponse : GSTypedResponse
    {
    }

    public class AccountDetailsResponse : GSTypedResponse
    {
        public long? Currency1
        {
            get { return BaseData.GetLong("currency1"); }
        }

        public GSData VirtualGoods
        {
            get { return BaseData.GetGSData("virtualGoods"); }
        }
    }

    public class ListVirtualGoodsResponse : GSTypedResponse
    {
        public class _VirtualGood : GSData
        {
            public _VirtualGood(IDictionary<string, object> data) : base(data)
            {
            }

            public string GooglePlayProductId
            {
                get { return GetString("googlePlayProductId"); }
            }

            public long? Currency1Cost
            {
                get { return GetLong("currency1Cost"); }
            }
        }

        public List<_VirtualGood> VirtualGoods
        {
            get { return BaseData.GetGSDataList("virtualGoods", (d) => new _VirtualGood(d)); }
        }
    }

    public class BuyVirtualGoodResponse : GSTypedResponse
    {
    }

    public class LogEventResponse : GSTypedResponse
    {
    }

    public class AroundMeLeaderboardResponse : GSTypedResponse
    {
        public class _LeaderboardData : GSData
        {
            public _LeaderboardData(IDictionary<string, object> data) : base(data)
            {
            }

            public string UserId
            {
                get { return GetString("userId"); }
            }

            public string UserName
            {
                get { return GetString("userName"); }
            }

            public long? Rank
            {
                get { return GetLong("rank"); }
            }
        }

        public List<_LeaderboardData> Data
        {
            get { return BaseData.GetGSDataList("data", (d) => new _LeaderboardData(d)); }
        }
    }

    public class ListAchievementsResponse : GSTypedResponse
    {
        /// <summary>
        /// Only the raw data is exposed, while the SDK's _Achievement also has Name, ShortCode and
        /// Earned properties, whose keys GSServer fills.
        /// </summary>
        public class _Achievement : GSData
        {
            public _Achievement(IDictionary<string, object> data) : base(data)
            {
            }
        }

        public List<_Achievement> Achievements
        {
            get { return BaseData.GetGSDataList("achievements", (d) => new _Achievement(d)); }
        }
    }
}
