namespace Galmevo.SPUground.Classes
{
    /// <summary>
    /// The CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320) that a logger II pattern's fingerprint is made of.
    /// </summary>
    public static class Logger2Crc
    {
        static readonly uint[] _Table = MakeTable();

        static uint[] MakeTable()
        {
            uint[] table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[i] = c;
            }
            return table;
        }

        public static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in data)
                crc = _Table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
