using System;
using System.Security.Cryptography;
using System.Text;

namespace PELRIMEX.Hash {

    /// <summary>
    /// Stored value layout: 16 salt bytes followed by 20 PBKDF2 bytes, 36 in all.
    /// </summary>
    public static class PassHasher {

        #region Variables or Constants

        private static readonly int SaltSize = 16;
        private static readonly int HashSize = 20;
        private static readonly int Spins = ushort.MaxValue;
        #endregion

        #region Function

        /// <summary>
        /// Use this function to get byte[] with hash of specific password.
        /// </summary>
        /// <param name="pass">Text you want to hash</param>
        /// <param name="spinsMultiplier">A modifier that makes the spins value depend on the password length. DEFAULT is 0, so real spins number is 65535</param>
        public static byte[] GetHash(string pass, int spinsMultiplier = 0) {
            byte[] bytePass, salt;

            using (var rng = new RNGCryptoServiceProvider()) rng.GetBytes(salt = new byte[SaltSize]);
            // Iterations count UTF-16 chars: multiplier 1000 and "secret" give 6000; an empty
            // password takes the default spins, as 0 iterations are rejected by Rfc2898DeriveBytes.
            var spins = spinsMultiplier > 0 && pass.Length > 0 ? spinsMultiplier*pass.Length : Spins;
            bytePass = Encoding.UTF8.GetBytes(pass);
            byte[] bytePass2;
            using (var kdf = new Rfc2898DeriveBytes(bytePass, salt, spins)) bytePass2 = kdf.GetBytes(HashSize);
            bytePass = new byte[SaltSize + HashSize];
            Array.Copy(salt, 0, bytePass, 0, SaltSize);
            Array.Copy(bytePass2, 0, bytePass, SaltSize, HashSize);

            return bytePass;
        }

        /// <summary>
        /// Use this function to check the pass and hash on equality
        /// </summary>
        /// <param name="text">Just a password you want to check</param>
        /// <param name="hash">Hash saved somewhere to compare</param>
        /// <param name="spinsMultiplier">A modifier that makes the spins value depend on the password length. DEFAULT is 0, so real spins number is 65535</param>
        public static bool IsPass(string text, byte[] hash, int spinsMultiplier = 0) {
            byte[] bytePass;
            byte[] salt = new byte[SaltSize];

            // hash must be at least 36 bytes laid out as GetHash returns, and spinsMultiplier must
            // match the one used to create it.
            Array.Copy(hash, 0, salt, 0, SaltSize);
            var spins = spinsMultiplier > 0 && text.Length > 0 ? text.Length * spinsMultiplier : Spins;
            bytePass = Encoding.UTF8.GetBytes(text);
            using (var kdf = new Rfc2898DeriveBytes(bytePass, salt, spins)) bytePass = kdf.GetBytes(HashSize);

            // Only the 20 bytes after the salt are compared.
            for (var i = 0; i < HashSize; i++)
                if (hash[i + SaltSize] != bytePass[i])
                    return false;

            return true;
        }
        #endregion
    }
}
