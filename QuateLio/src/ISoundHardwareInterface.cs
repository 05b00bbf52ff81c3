/*
 * Declares sound operations keyed by unique names: register sound files, play a sound, optionally
 * at a SoundLocation, and set the listener's position and orientation.
 */
namespace QuateLio
{
    interface ISoundHardwareInterface
    {
        void Initialise();
        void Dispose();
        bool HasValidContext();

        bool HasSound(string uniqueName);
        void RegisterSound(string uniqueName, string filename);
        void RegisterSoundMultiple(string uniqueName, string filename);

        void PlayBeep(double val, double bottomVal, double topVal);

        void PlaySound(string uniqueName);
        void PlaySound(string uniqueName, SoundLocation position);
        void StopSound();

        void SetListener(SoundLocation listener, SoundLocation lookAt, SoundLocation upVector);
        
        SoundLocation GetPosition();

        /// <summary>
        /// Returns the raw sound bytes and reports channels, bits per sample and sample rate
        /// through out parameters.
        /// </summary>
        byte[] GetSound(string uniqueName, out int channels, out int bits_per_sample, out int sample_rate);
    };

}
