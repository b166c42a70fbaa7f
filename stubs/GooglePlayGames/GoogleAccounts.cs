// Stand-in helper (no SDK API): Google's side: server auth codes (issued by PlayGamesPlatform, redeemed once by the GameSparks stand-in) and purchase signatures.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace GooglePlayGames
{
    internal static class GoogleAccounts
    {
        private static readonly Dictionary<string, string[]> codes = new Dictionary<string, string[]>();

        public static string Issue(string accountId, string accountName)
        {
            string code = "4/" + Guid.NewGuid().ToString("N");
            codes[code] = new string[] { accountId, accountName };
            return code;
        }

        public static bool Redeem(string code, out string accountId, out string accountName)
        {
            string[] account;
            accountId = null;
            accountName = null;
            if (code == null || !codes.TryGetValue(code, out account))
                return false;
            codes.Remove(code);
            accountId = account[0];
            accountName = account[1];
            return true;
        }

        // The signature of a purchase's signed data: Base64(SHA-256(data)), checked by the GameSparks stand-in.
        public static string SignPurchase(string signedData)
        {
            return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(signedData ?? string.Empty)));
        }
    }
}
