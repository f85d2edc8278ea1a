namespace PELRIMEX.Hash
{
    /// <summary>CRC-32C (Castagnoli) of a byte block.</summary>
    public static class Crc32C
    {
        private static readonly SafeProxyC Engine = new SafeProxyC();

        public static uint Get(byte[] data) => Engine.Append(0, data, 0, data.Length);
    }
}
