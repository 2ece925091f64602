using System;
using System.Security.Cryptography;
using System.Text;

namespace ProjectExplorer.LANRELIA
{
    /// <summary>
    /// Licence check: P1 is true only when key is the SHA-256 hash (hex) of text. s1-s4 are the
    /// parts of the text around the checked string, s0 the key; no key is held, so P1 fails.
    /// </summary>
    public static class C101
    {
        public static string s0 = "";
        public static string s1 = "";
        public static string s2 = "";
        public static string s3 = "";
        public static string s4 = "";

        public static bool P1(string text, string key)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text));
                return string.Equals(BitConverter.ToString(hash).Replace("-", ""), key, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
