using System;

namespace PELRIMEX.Hash
{
    /// <summary>
    /// Fowler–Noll–Vo magic hashing
    /// </summary>
    class FNV
    {
        #region Constants
        private static class FnvConst
        {
            public static readonly uint FnvPrime32 = 0x1000193, FnvOffset32 = 0x811C9DC5;
            public static readonly ulong FnvPrime64 = 0x100000001B3, FnvOffset64 = 0xCBF29CE484222325;
        }
        #endregion
        /// <summary>
        /// 32 bit hash: the hash is multiplied by the prime, then each byte is xored into it.
        /// </summary>
        public static uint Fnv1Hash32(byte[] bytes)
        {
            //Offset means initializer of the FNV magic
            uint hash = FnvConst.FnvOffset32;
            // A null array throws here; an empty one returns the offset basis.
            foreach (var b in bytes)
            {
                // Relies on unchecked overflow: the product wraps modulo 2^32.
                hash *= FnvConst.FnvPrime32;
                hash ^= b;
            }

            return hash;
        }

        /// <summary>
        /// 64 bit hash: the hash is multiplied by the prime, then each byte is xored into it.
        /// </summary>
        public static ulong Fnv1Hash64(byte[] bytes)
        {
            ulong hash = FnvConst.FnvOffset64;
            foreach (var b in bytes)
            {
                // Wraps modulo 2^64.
                hash *= FnvConst.FnvPrime64;
                hash ^= b;
            }

            return hash;
        }

        /// <summary>
        /// 32 bit hash: each byte is xored into the hash, then the hash is multiplied by the prime.
        /// </summary>
        public static uint Fnv1aHash32(byte[] bytes)
        {
            //Offset means initializer of the FNV magic
            uint hash = FnvConst.FnvOffset32;
            foreach (var b in bytes)
            {
                hash ^= b;
                hash *= FnvConst.FnvPrime32;
            }

            return hash;
        }

        /// <summary>
        /// 64 bit hash: each byte is xored into the hash, then the hash is multiplied by the prime.
        /// </summary>
        public static ulong Fnv1aHash64(byte[] bytes)
        {
            ulong hash = FnvConst.FnvOffset64;
            foreach (var b in bytes)
            {
                hash ^= b;
                hash *= FnvConst.FnvPrime64;
            }

            return hash;
        }
        /// <summary>
        /// This is unofficial 64 bit hash version of computation. 
        /// </summary>
        public static ulong Fnv1eHash64(byte[] bytes)
        {
            // Unlike the other variants this starts at 0, not the offset basis, so an empty array
            // hashes to 0.
            ulong hash = 0;
            ulong temp = 0;
            int length = bytes.Length;
            // Number of whole 8-byte blocks; e.g. 13 bytes give 1 block, endIndex 8 and 5 leftover
            // bytes.
            int loopCount = length / 8;
            int indexOffset = 0;
            int endIndex = loopCount * 8;
            while (loopCount-- > 0)
            {
                // BitConverter reads in machine byte order, so the result depends on
                // BitConverter.IsLittleEndian.
                temp = BitConverter.ToUInt64(bytes, indexOffset);
                hash ^= temp;
                hash *= FnvConst.FnvPrime64;
                indexOffset += 8;
            }

            if (length - endIndex > 0)
            {
                temp = FnvPackRemainingBytes(bytes, endIndex, length - endIndex);
                hash ^= temp;
                hash *= FnvConst.FnvPrime64;
            }

            return hash;

        }
        /// <summary>
        /// Because the length of fraction is less than the size of ulong type,
        /// so have to extend its length.
        /// </summary>
        /// <param name="bytes">The source byte array</param>
        /// <param name="index">The start for reading remaining bytes</param>
        /// <param name="spare">The length of remaining bytes</param>
        private static ulong FnvPackRemainingBytes(byte[] bytes, int index, int spare)
        {
            // Leftover bytes fill temp from index 0 and the rest stays zero; with 13 bytes, bytes
            // 8-12 land in temp[0..4].
            byte[] temp = new byte[8];

            for (int i = 0; i < spare; i++)
            {
                temp[i] = bytes[index + i];
            }

            return BitConverter.ToUInt64(temp, 0);
        }
    }
}
