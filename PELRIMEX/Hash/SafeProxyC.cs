namespace PELRIMEX.Hash {
    /// <summary>
    /// Same 16-bytes-per-step CRC-32 as SafeProxy on a different reflected polynomial, so the two
    /// give different results for the same input.
    /// </summary>
    internal class SafeProxyC {
        #region Variables and Constants

        private const uint Poly = 0x82F63B78;
        private readonly uint[] _table = new uint[16*256];

        #endregion


        #region Constructors

        // Initialise the look-up table.
        internal SafeProxyC() {
            Init(Poly);
        }

        #endregion

        #region Functions

        /// <summary>
        /// Block j of the table advances byte i through j+1 bytes of shifting; block 0 serves the
        /// byte-by-byte tail.
        /// </summary>
        protected void Init(uint poly) {
            var createTable = _table;
            for (uint i = 0; i < 256; ++i) {
                var crc = i;
                for (var j = 0; j < 16; ++j) {
                    for (var k = 0; k < 8; ++k)
                        crc = (crc & 1) == 1 ? poly ^ (crc >> 1) : (crc >> 1);
                    createTable[j * 256 + i] = crc;
                }
            }
        }

        // Run function. NOTE that this performs an "update" of the CRC value.
        public uint Append(uint crc, byte[] input, int offset, int length) {
            // Passing 0 starts a new CRC and passing an earlier result continues it; length 0
            // returns crc unchanged.
            var createCRC = uint.MaxValue ^ crc;
            var tableCRC = _table;
            while (length >= 16) {
                var calCRC1 = tableCRC[768 + input[offset + 12]] ^ tableCRC[512 + input[offset + 13]] ^ tableCRC[256 + input[offset + 14]] ^
                             tableCRC[input[offset + 15]];
                var calCRC2 = tableCRC[1792 + input[offset + 8]] ^ tableCRC[1536 + input[offset + 9]] ^ tableCRC[1280 + input[offset + 10]] ^
                              tableCRC[1024 + input[offset + 11]];
                var calCRC3 = tableCRC[2816 + input[offset + 4]] ^ tableCRC[2560 + input[offset + 5]] ^ tableCRC[2304 + input[offset + 6]] ^
                              tableCRC[2048 + input[offset + 7]];
                createCRC = tableCRC[3840 + ((byte)createCRC ^ input[offset])] ^ tableCRC[3584 + ((byte)(createCRC >> 8) ^ input[offset + 1])] ^
                             tableCRC[3328 + ((byte)(createCRC >> 16) ^ input[offset + 2])] ^ tableCRC[3072 + ((int)(createCRC >> 24) ^ input[offset + 3])] ^
                             calCRC3 ^ calCRC2 ^ calCRC1;
                offset += 16;
                length -= 16;
            }
            // Handles the 0-15 bytes left after the 16-byte blocks.
            while (--length >= 0)
                createCRC = tableCRC[(byte)(createCRC ^ input[offset++])] ^ (createCRC >> 8);
            return createCRC ^ uint.MaxValue;
        }

        #endregion
    }


}
