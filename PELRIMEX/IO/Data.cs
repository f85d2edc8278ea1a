using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PELRIMEX.IO
{
    public static class Data
    {
        /// <summary>A writer over a new memory stream, filled and then saved by Try.Write.</summary>
        public static BinaryWriter BW() => new BinaryWriter(new MemoryStream(), Encoding.UTF8);

        /// <summary>The bits packed into whole bytes in BitArray order, so new BitArray(bytes) reads them back.</summary>
        public static byte[] ToBytes(BitArray bits)
        {
            byte[] bytes = new byte[(bits.Length + 7) / 8];
            bits.CopyTo(bytes, 0);
            return bytes;
        }

        /// <summary>The key bytes of the given text, or of this user's ID when it is null.</summary>
        public static byte[] GetKey(string key) => Str.ToBytes(key ?? Sett.UserID);

        /// <summary>AES with a key hashed from the given bytes; the random IV leads the result.</summary>
        public static byte[] Encrypt(byte[] data, byte[] key)
        {
            using (Aes aes = NewAes(key))
            using (ICryptoTransform enc = aes.CreateEncryptor())
            {
                byte[] body = enc.TransformFinalBlock(data, 0, data.Length);
                byte[] result = new byte[aes.IV.Length + body.Length];
                aes.IV.CopyTo(result, 0);
                body.CopyTo(result, aes.IV.Length);
                return result;
            }
        }

        public static byte[] Decrypt(byte[] data, byte[] key)
        {
            using (Aes aes = NewAes(key))
            {
                int ivLength = aes.BlockSize / 8;
                byte[] iv = new byte[ivLength];
                Array.Copy(data, iv, ivLength);
                aes.IV = iv;
                using (ICryptoTransform dec = aes.CreateDecryptor())
                    return dec.TransformFinalBlock(data, ivLength, data.Length - ivLength);
            }
        }

        /// <summary>Encrypt, giving the result as Base64 text bytes.</summary>
        public static byte[] EncryptText(byte[] data, byte[] key) => Encoding.ASCII.GetBytes(Convert.ToBase64String(Encrypt(data, key)));

        public static byte[] DecryptText(byte[] data, byte[] key) => Decrypt(Convert.FromBase64String(Encoding.ASCII.GetString(data)), key);

        static Aes NewAes(byte[] key)
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
                aes.Key = sha.ComputeHash(key);
            return aes;
        }
    }
}
