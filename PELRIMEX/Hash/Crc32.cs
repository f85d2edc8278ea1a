/*
 * Computes a reflected CRC-32 over byte ranges: the constructor fills sixteen 256-entry tables
 * once, and Append folds 16 bytes per step through them, then handles leftover bytes one at a
 * time. Passing a previous result back as crc continues it, and passing 0 starts fresh.
 */
namespace PELRIMEX.Hash {
    internal class Crc32 {
        #region Variables and Constants

        private const uint Poly = 0xedb88320;
        private readonly uint[] _table = new uint[16*256];

        #endregion


        #region Constructors

        // Initialise the look-up table.
        internal Crc32() {
            Init(Poly);
        }

        #endregion

        #region Functions

        protected void Init(uint poly) {
            for (uint i = 0; i < 256; ++i) {
                var crc = i;
                // Table j holds the CRC of byte i followed by j zero bytes, because each pass adds
                // eight more shift steps; table 0 is the plain byte table.
                for (var j = 0; j < 16; ++j) {
                    for (var k = 0; k < 8; ++k)
                        crc = (crc & 1) == 1 ? poly ^ (crc >> 1) : (crc >> 1);
                    _table[j*256 + i] = crc;
                }
            }
        }

        // Run function. NOTE that this performs an "update" of the CRC value.
        public uint Append(uint crc, byte[] input, int offset, int length) {
            // Undoing the final inversion lets a returned value be fed back in to continue, and 0
            // becomes the all-ones start.
            var current = uint.MaxValue ^ crc;
            var table = _table;
            while (length >= 16) {
                var calCRC1 = table[768 + input[offset + 12]] ^ table[512 + input[offset + 13]] ^ table[256 + input[offset + 14]] ^
                             table[input[offset + 15]];
                var calCRC2 = table[1792 + input[offset + 8]] ^ table[1536 + input[offset + 9]] ^ table[1280 + input[offset + 10]] ^
                              table[1024 + input[offset + 11]];
                var calCRC3 = table[2816 + input[offset + 4]] ^ table[2560 + input[offset + 5]] ^ table[2304 + input[offset + 6]] ^
                              table[2048 + input[offset + 7]];
                // Only the first four bytes mix with the running CRC; later bytes use the table
                // matching how many bytes follow them in the block.
                current = table[3840 + ((byte) current ^ input[offset])] ^ table[3584 + ((byte) (current >> 8) ^ input[offset + 1])] ^
                           table[3328 + ((byte) (current >> 16) ^ input[offset + 2])] ^ table[3072 + ((int) (current >> 24) ^ input[offset + 3])] ^
                           calCRC3 ^ calCRC2 ^ calCRC1;
                offset += 16;
                length -= 16;
            }
            while (--length >= 0)
                current = table[(byte) (current ^ input[offset++])] ^ (current >> 8);
            return current ^ uint.MaxValue;
        }

        #endregion
    }


}
