using Newtonsoft.Json;
using Galmevo.SPUground.Classes;

namespace Galmevo.SPUground.WebGen
{
    /// <summary>
    /// Wrapper to wireless service containing pattern and fingerprint
    /// </summary>
    public class WirelessDto
    {
        [JsonProperty("pattern")]
        public Pattern Pattern { get; set; }

        [JsonProperty("fingerprint")]
        public string Fingerprint { get; set; }

        /// <summary>
        /// parameterless ctor for deserialisation
        /// </summary>
        public WirelessDto()
        {
        }

        public WirelessDto(SPUGBlast blast, int encoderId)
        {
            Pattern = new Pattern(blast, encoderId);
            // Pattern must be assigned first, because CreateFingerprint serializes it.
            Fingerprint = CreateFingerprint();
        }

        /// <summary>
        /// set the fingerprint value
        /// </summary>
        public void SetFingerprint()
        {
            // Call after editing Pattern so the fingerprint matches what is sent.
            Fingerprint = CreateFingerprint();
        }

        /// <summary>
        /// calculate the fingerprint/crc32 from the pattern
        /// </summary>
        /// <returns></returns>
        public string CreateFingerprint()
        {
            string patternStr = JsonConvertEx.SerializeObject(Pattern);
            // The fingerprint covers the JSON of Pattern only, so it must be recomputed after any
            // change to the pattern; changing the serializer settings changes every fingerprint.
            return WebGenCrc32.calculateCrc32Ccitt(patternStr);
        }
    }
}
