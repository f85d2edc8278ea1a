namespace PELRIMEX.Hash {
    /// <summary>
    /// Table-driven CRC-32 that consumes 16 input bytes per step.
    /// </summary>
    internal class SafeProxy {
        #region Variables and Constants

        private const uint Poly = 0xedb88320;
        private readonly uint[] _table = new uint[16*256];

        #endregion


        #region Constructors

        // Initialise the look-up table.
        internal SafeProxy() {
            Init(Poly);
        }

        #endregion

        #region Functions

        /// <summary>
        /// Entry j*256+i is the CRC of byte i followed by j zero bytes; entries 0..255 form the
        /// plain byte table.
        /// </summary>
        protected void Init(uint poly) {
            var createTable = _table;
            for (uint i = 0; i < 256; ++i) {
                var crc = i;
                for (var j = 0; j < 16; ++j) {
                    for (var k = 0; k < 8; ++k)
                        crc = (crc & 1) == 1 ? poly ^ (crc >> 1) : (crc >> 1);
                    createTable[j*256 + i] = crc;
                }
            }
        }

        // Run function. NOTE that this performs an "update" of the CRC value.
        public uint Append(uint crc, byte[] input, int offset, int length) {
            // Undoes the final inversion so a previous result can be passed back in to continue
            // it; start from 0.
            var createCRC = uint.MaxValue ^ crc;
            var tableCRC = _table;
            while (length >= 16) {
                var calCRC1 = tableCRC[768 + input[offset + 12]] ^ tableCRC[512 + input[offset + 13]] ^ tableCRC[256 + input[offset + 14]] ^
                             tableCRC[input[offset + 15]];
                var calCRC2 = tableCRC[1792 + input[offset + 8]] ^ tableCRC[1536 + input[offset + 9]] ^ tableCRC[1280 + input[offset + 10]] ^
                              tableCRC[1024 + input[offset + 11]];
                var calCRC3 = tableCRC[2816 + input[offset + 4]] ^ tableCRC[2560 + input[offset + 5]] ^ tableCRC[2304 + input[offset + 6]] ^
                              tableCRC[2048 + input[offset + 7]];
                // Byte n of the block uses table 15-n because 15-n bytes still follow it; only
                // bytes 0-3 overlap the running CRC.
                createCRC = tableCRC[3840 + ((byte) createCRC ^ input[offset])] ^ tableCRC[3584 + ((byte) (createCRC >> 8) ^ input[offset + 1])] ^
                             tableCRC[3328 + ((byte) (createCRC >> 16) ^ input[offset + 2])] ^ tableCRC[3072 + ((int) (createCRC >> 24) ^ input[offset + 3])] ^
                             calCRC3 ^ calCRC2 ^ calCRC1;
                offset += 16;
                length -= 16;
            }
            while (--length >= 0)
                createCRC = tableCRC[(byte) (createCRC ^ input[offset++])] ^ (createCRC >> 8);
            return createCRC ^ uint.MaxValue;
        }

        #endregion
    }


}
