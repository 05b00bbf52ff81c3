using System.Text;

namespace Galmevo.SPUground.WebGen
{
    /// <summary>
    /// The fingerprint of an encoder file: CRC-32 (CCITT-32, reflected polynomial 0xEDB88320, start and final XOR
    /// 0xFFFFFFFF) of the UTF-8 bytes of the pattern JSON, as eight hex digits.
    /// </summary>
    public static class WebGenCrc32
    {
        public static string calculateCrc32Ccitt(string text)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(text ?? string.Empty))
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (~crc).ToString("X8");
        }
    }
}
