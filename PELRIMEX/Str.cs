using System;
using System.Text;
using PELRIMEX.IO;

namespace PELRIMEX
{
    public static class Str
    {
        public const string Empty = "";
        public const string SP = " ";
        public const string US = "_";
        public const string VS = ":";
        public static readonly string NL = Environment.NewLine;
        public static readonly string NLL = NL + NL;
        public static readonly string DS = PathChars.DS.ToString();
        public const StringSplitOptions RemEmpty = StringSplitOptions.RemoveEmptyEntries;
        public const StringComparison Case = StringComparison.OrdinalIgnoreCase;

        public static bool IsEmpty(this string s) => string.IsNullOrEmpty(s);

        public static bool NotEmpty(this string s) => !string.IsNullOrEmpty(s);

        public static bool Equal(string a, string b, bool ignoreCase) => string.Equals(a, b, ignoreCase ? Case : StringComparison.Ordinal);

        public static bool NotEqual(string a, string b, bool ignoreCase) => !Equal(a, b, ignoreCase);

        /// <summary>The one sort order every comparer shares: culture aware, case ignored.</summary>
        public static int Compare(string a, string b) => string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);

        public static string Join(params string[] parts) => string.Concat(parts);

        public static string JoinNL(string a, string b) => a + NL + b;

        public static string AddDS(string dir) => dir.EndsWith(DS) ? dir : dir + DS;

        public static void AddDS(ref string dir) => dir = AddDS(dir);

        public static byte[] ToBytes(string s) => Encoding.UTF8.GetBytes(s);

        public static string FromBytes(byte[] bytes) => Encoding.UTF8.GetString(bytes);

        public static string HexFromBytes(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
                sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        public static byte[] BytesFromHex(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return bytes;
        }

        public static byte[] Encrypt(string text, byte[] key) => Data.Encrypt(ToBytes(text), key);

        public static string Decrypt(byte[] data, byte[] key) => FromBytes(Data.Decrypt(data, key));
    }

    public static class PathChars
    {
        public static readonly char DS = System.IO.Path.DirectorySeparatorChar;
        public const char DOT = '.';
    }

    public static class Time
    {
        /// <summary>Text fit for a file name, such as "2026-12-14" or "2026-12-14 09.30.05".</summary>
        public static string ToStr(DateTime dt, bool withTime) => dt.ToString(withTime ? "yyyy-MM-dd HH.mm.ss" : "yyyy-MM-dd");
    }
}
