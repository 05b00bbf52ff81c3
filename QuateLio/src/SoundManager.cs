/*
 * Plays named sound effects through a player that is created and initialised on first use. Both
 * PlaySound overloads play only when the user preference is on and the player has the named sound.
 * StopSound and SetListener always pass straight to the player, whatever the preference.
 */
using Calnoza.Utils.IO;

namespace QuateLio
{
    /// <summary>
    /// Plays the program's sound effects, named after their WAV files in the Sounds folder beside
    /// the program, when the user has sound turned on (a preference).
    /// </summary>
    public static class SoundManager
    {
        private const string PREF_USESOUND = "UseSound";
        private static ISoundHardwareInterface _Hardware;

        public static bool UseSound
        {
            // The key sits under the program's preference node, and a missing value counts as
            // sound off.
            get { return PreferenceMgr.UserData.asBool(Utilities.PREF_NODENAME + "/" + PREF_USESOUND, false); }
            set { PreferenceMgr.UserData.SetValue(Utilities.PREF_NODENAME + "/" + PREF_USESOUND, value); }
        }

        private static ISoundHardwareInterface Hardware
        {
            get
            {
                // The player is made once. Initialise runs before any other call reaches it.
                if (_Hardware == null)
                {
                    _Hardware = new WavSoundPlayer();
                    _Hardware.Initialise();
                }
                return _Hardware;
            }
        }

        public static void PlaySound(string name)
        {
            // UseSound is checked first, so with sound off PlaySound never creates the player.
            if (UseSound && Hardware.HasSound(name))
                Hardware.PlaySound(name);
        }

        public static void PlaySound(string name, SoundLocation position)
        {
            if (UseSound && Hardware.HasSound(name))
                Hardware.PlaySound(name, position);
        }

        public static void StopSound()
        {
            // This is not gated by UseSound, so it creates the player if none exists yet.
            Hardware.StopSound();
        }

        public static void SetListener(SoundLocation listener, SoundLocation lookAt, SoundLocation upVector)
        {
            Hardware.SetListener(listener, lookAt, upVector);
        }
    }
}
