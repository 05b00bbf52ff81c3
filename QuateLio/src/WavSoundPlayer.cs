// Stand-in for the positional (3D) sound hardware behind ISoundHardwareInterface, which is a
// device not available here: sounds play through the system's WAV player, not placed in space.
using System;
using System.Collections.Generic;
using System.IO;
using System.Media;

namespace QuateLio
{
    /// <summary>
    /// Stands in for positional sound hardware, which is not available here: sounds are played
    /// through the system's WAV player at full volume wherever they are placed, and a beep is the
    /// system beep.
    /// </summary>
    internal class WavSoundPlayer : ISoundHardwareInterface
    {
        private readonly Dictionary<string, string> _Files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private SoundPlayer _Player;
        private SoundLocation _Position;

        public void Initialise()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sounds");
            if (Directory.Exists(folder))
                foreach (string file in Directory.GetFiles(folder, "*.wav"))
                    RegisterSound(Path.GetFileName(file), file);
        }

        public void Dispose()
        {
            StopSound();
        }

        public bool HasValidContext()
        {
            return true;
        }

        public bool HasSound(string uniqueName)
        {
            return _Files.ContainsKey(uniqueName);
        }

        public void RegisterSound(string uniqueName, string filename)
        {
            _Files[uniqueName] = filename;
        }

        // One player plays one sound at a time, so several copies are the same as one
        public void RegisterSoundMultiple(string uniqueName, string filename)
        {
            RegisterSound(uniqueName, filename);
        }

        public void PlayBeep(double val, double bottomVal, double topVal)
        {
            SystemSounds.Beep.Play();
        }

        public void PlaySound(string uniqueName)
        {
            StopSound();
            _Player = new SoundPlayer(_Files[uniqueName]);
            _Player.Play();
        }

        public void PlaySound(string uniqueName, SoundLocation position)
        {
            _Position = position;
            PlaySound(uniqueName);
        }

        public void StopSound()
        {
            _Player?.Stop();
            _Player = null;
        }

        public void SetListener(SoundLocation listener, SoundLocation lookAt, SoundLocation upVector)
        {
        }

        public SoundLocation GetPosition()
        {
            return _Position;
        }

        /// <summary>
        /// The samples of a registered WAV file, with their format from its fmt chunk.
        /// </summary>
        public byte[] GetSound(string uniqueName, out int channels, out int bits_per_sample, out int sample_rate)
        {
            channels = bits_per_sample = sample_rate = 0;
            using (BinaryReader reader = new BinaryReader(File.OpenRead(_Files[uniqueName])))
            {
                reader.ReadBytes(12); // RIFF header
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    string chunk = new string(reader.ReadChars(4));
                    int size = reader.ReadInt32();
                    if (chunk == "data")
                        return reader.ReadBytes(size);
                    byte[] body = reader.ReadBytes(size + (size & 1));
                    if (chunk == "fmt ")
                    {
                        channels = BitConverter.ToInt16(body, 2);
                        sample_rate = BitConverter.ToInt32(body, 4);
                        bits_per_sample = BitConverter.ToInt16(body, 14);
                    }
                }
            }
            return new byte[0];
        }
    }
}
