// Stand-in helper (no SDK API): the in-process GameSparks server behind the request stand-ins: players, coins, virtual goods, events, leaderboards, achievements.
using System;
using System.Collections.Generic;
using System.Text.Json;
using GameSparks.Api.Messages;
using Standins;

namespace GameSparks.Core
{
    public static class GSServer
    {
        private class Player
        {
            public string Id;
            public string DisplayName;
            public string UserName;
            public string Password;
            public string DeviceId;
            public string GoogleId;
            public long Currency1;
            public Dictionary<string, long> Goods = new Dictionary<string, long>();
            public HashSet<string> Achievements = new HashSet<string>();
            public HashSet<string> OrderIds = new HashSet<string>();
        }

        private class Good
        {
            public string ShortCode;
            public string Name;
            public long Currency1Cost;
            public string GooglePlayProductId;
        }

        private const float TimeoutSeconds = 5f;

        // Host-facing settings and records.
        public static bool Reachable = true;
        public static long StartingBalance = 0;
        public static string DeviceId = "standin-device";
        public static readonly List<GSData> Events = new List<GSData>();

        private static readonly List<Player> players = new List<Player>();
        private static readonly List<Good> goods = new List<Good>();
        private static readonly Dictionary<string, string> achievements = new Dictionary<string, string>();
        private static readonly Dictionary<string, Dictionary<string, long>> leaderboards = new Dictionary<string, Dictionary<string, long>>();
        private static Player session;

        public static void AddVirtualGood(string shortCode, string name, long currency1Cost, string googlePlayProductId = null)
        {
            goods.Add(new Good { ShortCode = shortCode, Name = name, Currency1Cost = currency1Cost, GooglePlayProductId = googlePlayProductId ?? shortCode });
        }

        public static void AddAchievement(string shortCode, string name)
        {
            achievements[shortCode] = name;
        }

        public static void Reset()
        {
            Reachable = true;
            StartingBalance = 0;
            DeviceId = "standin-device";
            Events.Clear();
            players.Clear();
            goods.Clear();
            achievements.Clear();
            leaderboards.Clear();
            session = null;
        }

        internal static string SessionUserId
        {
            get { return session == null ? null : session.Id; }
        }

        internal static void Send(GSData request, Action<GSData> reply)
        {
            if (!GS.Instance.Available)
            {
                GSData timeout = Error(request, "error", "timeout");
                ServiceRunner.Post(TimeoutSeconds, () => reply(timeout));
                return;
            }
            GSData response = Handle(request);
            ServiceRunner.Post(0f, () => reply(response));
        }

        private static GSData Handle(GSData request)
        {
            string type = request.GetString("@class");
            switch (type)
            {
                case ".DeviceAuthenticationRequest":
                    return DeviceAuthentication(request);
                case ".AuthenticationRequest":
                    return Authentication(request);
                case ".RegistrationRequest":
                    return Registration(request);
                case ".GooglePlayConnectRequest":
                    return GooglePlayConnect(request);
            }
            if (session == null)
                return Error(request, "authentication", "NOTAUTHORIZED");
            switch (type)
            {
                case ".AccountDetailsRequest":
                    return AccountDetails(request);
                case ".ListVirtualGoodsRequest":
                    return ListVirtualGoods(request);
                case ".BuyVirtualGoodsRequest":
                    return BuyVirtualGoods(request);
                case ".GooglePlayBuyGoodsRequest":
                    return GooglePlayBuyGoods(request);
                case ".LogEventRequest":
                    return LogEvent(request);
                case ".AroundMeLeaderboardRequest":
                    return AroundMeLeaderboard(request);
                case ".ListAchievementsRequest":
                    return ListAchievements(request);
            }
            return Error(request, "@class", "UNRECOGNISED");
        }

        private static GSData Response(GSData request)
        {
            return new GSData().Set("@class", request.GetString("@class").Replace("Request", "Response"));
        }

        private static GSData Error(GSData request, string key, string value)
        {
            return Response(request).Set("error", new GSData().Set(key, value));
        }

        private static Player NewPlayer(string displayName)
        {
            // Ids are a running count such as player-1, player-2, not identifiers issued by the
            // GameSparks service, and after Reset the count starts again at player-1.
            Player player = new Player { Id = "player-" + (players.Count + 1), DisplayName = displayName, Currency1 = StartingBalance };
            players.Add(player);
            return player;
        }

        private static GSData Authenticated(GSData request, Player player, bool newPlayer)
        {
            session = player;
            return Response(request).Set("userId", player.Id).Set("displayName", player.DisplayName).Set("newPlayer", newPlayer);
        }

        private static GSData DeviceAuthentication(GSData request)
        {
            string deviceId = request.GetString("deviceId");
            Player player = players.Find((p) => p.DeviceId == deviceId);
            bool created = player == null;
            if (created)
            {
                player = NewPlayer(request.GetString("displayName"));
                player.DeviceId = deviceId;
            }
            return Authenticated(request, player, created);
        }

        private static GSData Authentication(GSData request)
        {
            string userName = request.GetString("userName");
            string password = request.GetString("password");
            Player player = players.Find((p) => p.UserName != null && p.UserName == userName && p.Password == password);
            if (player == null)
                return Error(request, "DETAILS", "UNRECOGNISED");
            return Authenticated(request, player, false);
        }

        private static GSData Registration(GSData request)
        {
            string userName = request.GetString("userName");
            if (string.IsNullOrEmpty(userName))
                return Error(request, "USERNAME", "REQUIRED");
            if (players.Exists((p) => p.UserName == userName))
                return Error(request, "USERNAME", "TAKEN");
            Player player = NewPlayer(request.GetString("displayName"));
            player.UserName = userName;
            player.Password = request.GetString("password");
            return Authenticated(request, player, true);
        }

        private static GSData GooglePlayConnect(GSData request)
        {
            string googleId;
            string googleName;
            // The code is redeemed through the in-process GoogleAccounts helper instead of being
            // exchanged with Google's OAuth service, and the request's redirectUri is never read.
            if (!GooglePlayGames.GoogleAccounts.Redeem(request.GetString("code"), out googleId, out googleName))
                return Error(request, "code", "NOTAUTHORIZED");
            bool link = request.GetBoolean("doNotLinkToCurrentPlayer") != true;
            bool switchIfPossible = request.GetBoolean("switchIfPossible") == true;
            Player player = players.Find((p) => p.GoogleId == googleId);
            bool created = false;
            if (player != null)
            {
                if (session != null && session != player && link && !switchIfPossible)
                    return Error(request, "accessToken", "ACCOUNT_ALREADY_LINKED");
            }
            else if (session != null && link)
            {
                player = session;
            }
            else
            {
                player = NewPlayer(googleName);
                created = true;
            }
            player.GoogleId = googleId;
            string displayName = request.GetString("displayName");
            if (!string.IsNullOrEmpty(displayName))
                player.DisplayName = displayName;
            return Authenticated(request, player, created);
        }

        private static GSData AccountDetails(GSData request)
        {
            // Only currency1, owned goods and achievements are reported, while the GameSparks
            // service also returns the balances of its other currencies.
            GSData owned = new GSData();
            foreach (KeyValuePair<string, long> good in session.Goods)
                owned.Set(good.Key, good.Value);
            return Response(request)
                .Set("userId", session.Id)
                .Set("displayName", session.DisplayName)
                .Set("currency1", session.Currency1)
                .Set("virtualGoods", owned)
                .Set("achievements", new List<string>(session.Achievements));
        }

        private static GSData ListVirtualGoods(GSData request)
        {
            List<IDictionary<string, object>> list = new List<IDictionary<string, object>>();
            // Each good carries only its short code, name, currency1 cost and Google Play product
            // id, whereas the service's virtual goods also hold a description, a type and costs in
            // the other currencies.
            foreach (Good good in goods)
            {
                list.Add(new GSData()
                    .Set("shortCode", good.ShortCode)
                    .Set("name", good.Name)
                    .Set("currency1Cost", good.Currency1Cost)
                    .Set("googlePlayProductId", good.GooglePlayProductId).JSONData);
            }
            return Response(request).Set("virtualGoods", list);
        }

        private static void Credit(string shortCode, long quantity)
        {
            long count;
            session.Goods.TryGetValue(shortCode, out count);
            session.Goods[shortCode] = count + quantity;
        }

        private static GSData BuyVirtualGoods(GSData request)
        {
            string shortCode = request.GetString("shortCode");
            long quantity = request.GetLong("quantity") ?? 1;
            Good good = goods.Find((g) => g.ShortCode == shortCode);
            if (good == null)
                return Error(request, "shortCode", "UNRECOGNISED");
            // Only currency type 1 is accepted here, while the GameSparks service also takes types
            // 2 to 6.
            if ((request.GetLong("currencyType") ?? 1) != 1)
                return Error(request, "currencyType", "UNRECOGNISED");
            long cost = good.Currency1Cost * quantity;
            if (session.Currency1 < cost)
                return Error(request, "currency1", "INSUFFICIENT_FUNDS");
            session.Currency1 -= cost;
            Credit(shortCode, quantity);
            return Response(request).Set("currencyType", 1L).Set("currencyConsumed", cost)
                .Set("boughtItems", new List<IDictionary<string, object>> { new GSData().Set("shortCode", shortCode).Set("quantity", quantity).JSONData });
        }

        private static GSData GooglePlayBuyGoods(GSData request)
        {
            string signedData = request.GetString("signedData");
            string productId = null;
            string orderId = null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(signedData))
                {
                    JsonElement value;
                    if (doc.RootElement.TryGetProperty("productId", out value))
                        productId = value.GetString();
                    if (doc.RootElement.TryGetProperty("orderId", out value))
                        orderId = value.GetString();
                }
            }
            catch (Exception)
            {
            }
            Good good = goods.Find((g) => g.GooglePlayProductId == productId);
            if (good == null)
                return Error(request, "verificationError", "1");
            // The signature is compared with GoogleAccounts.SignPurchase of the same signed data,
            // instead of being verified against the game's Google Play public key as the service
            // does.
            if (request.GetString("signature") != GooglePlayGames.GoogleAccounts.SignPurchase(signedData))
                return Error(request, "verificationError", "2");
            if (request.GetBoolean("uniqueTransactionByPlayer") == true && session.OrderIds.Contains(orderId))
                return Error(request, "verificationError", "5");
            session.OrderIds.Add(orderId);
            Credit(good.ShortCode, 1);
            return Response(request).Set("currencyConsumed", 0L)
                .Set("boughtItems", new List<IDictionary<string, object>> { new GSData().Set("shortCode", good.ShortCode).Set("quantity", 1L).JSONData });
        }

        private static GSData LogEvent(GSData request)
        {
            string eventKey = request.GetString("eventKey");
            if (string.IsNullOrEmpty(eventKey))
                return Error(request, "eventKey", "REQUIRED");
            Dictionary<string, object> record = new Dictionary<string, object>(request.JSONData);
            record.Remove("@class");
            record["playerId"] = session.Id;
            Events.Add(new GSData(record));

            // Leaderboards need no setup here: any event with a Score attribute feeds a board
            // named by its event key, which keeps each player's highest score, unlike the service,
            // where leaderboards are configured ahead of time.
            long? score = request.GetLong("Score");
            if (score.HasValue)
            {
                Dictionary<string, long> board;
                if (!leaderboards.TryGetValue(eventKey, out board))
                {
                    board = new Dictionary<string, long>();
                    leaderboards[eventKey] = board;
                }
                long best;
                if (!board.TryGetValue(session.Id, out best) || score.Value > best)
                    board[session.Id] = score.Value;
            }

            string achievementName;
            // An achievement is earned simply by logging an event whose key equals its short code,
            // which is not how the service links achievements to events, and the message is posted
            // for a later frame.
            if (achievements.TryGetValue(eventKey, out achievementName) && session.Achievements.Add(eventKey))
            {
                AchievementEarnedMessage message = new AchievementEarnedMessage(achievementName);
                ServiceRunner.Post(0f, () =>
                {
                    if (AchievementEarnedMessage.Listener != null)
                        AchievementEarnedMessage.Listener(message);
                });
            }
            return Response(request).Set("scriptData", new GSData());
        }

        private static GSData AroundMeLeaderboard(GSData request)
        {
            List<KeyValuePair<string, long>> ranked = new List<KeyValuePair<string, long>>();
            Dictionary<string, long> board;
            if (leaderboards.TryGetValue(request.GetString("leaderboardShortCode") ?? string.Empty, out board))
                ranked.AddRange(board);
            ranked.Sort((a, b) => b.Value.CompareTo(a.Value));
            int count = (int)(request.GetLong("entryCount") ?? 50);
            int me = ranked.FindIndex((e) => e.Key == session.Id);
            int first = Math.Max(0, Math.Min(me - count / 2, ranked.Count - count));
            List<IDictionary<string, object>> data = new List<IDictionary<string, object>>();
            for (int i = first; i < ranked.Count && i < first + count; i++)
            {
                Player player = players.Find((p) => p.Id == ranked[i].Key);
                data.Add(new GSData()
                    .Set("userId", player.Id)
                    .Set("userName", player.DisplayName)
                    .Set("rank", (long)(i + 1))
                    .Set("Score", ranked[i].Value).JSONData);
            }
            return Response(request).Set("leaderboardShortCode", request.GetString("leaderboardShortCode")).Set("data", data);
        }

        private static GSData ListAchievements(GSData request)
        {
            List<IDictionary<string, object>> list = new List<IDictionary<string, object>>();
            foreach (KeyValuePair<string, string> achievement in achievements)
            {
                list.Add(new GSData()
                    .Set("shortCode", achievement.Key)
                    .Set("name", achievement.Value)
                    .Set("earned", session.Achievements.Contains(achievement.Key)).JSONData);
            }
            return Response(request).Set("achievements", list);
        }
    }
}
