using System;
using System.Collections.Generic;
using System.Text;

namespace Calnoza.Utils.IO {
    /// <summary>
    /// A growing byte buffer with a read position, for the binary records exchanged with loggers.
    /// Numbers are little-endian; strings are ASCII in fixed-width fields padded with zero bytes.
    /// A CRC covers every byte before it: CRC-16 is CCITT (polynomial 0x1021, start 0xFFFF) and
    /// CRC-32 the IEEE one (reflected 0xEDB88320). Bytes may be appended from another thread.
    /// </summary>
    public class ByteArrayStream {
        private readonly List<byte> _Bytes;
        private int _Position;

        public ByteArrayStream () : this (256) { }

        public ByteArrayStream (int capacity) => _Bytes = new List<byte> (capacity);

        public int Count { get { lock (_Bytes) return _Bytes.Count; } }
        public int Length => Count;

        public void Clear () {
            lock (_Bytes) {
                _Bytes.Clear ();
                _Position = 0;
            }
        }

        public void AppendBytes (byte[] data) { lock (_Bytes) _Bytes.AddRange (data); }

        public void MoveToStart () => _Position = 0;

        public void MoveForward (int count) => _Position += count;

        public byte[] ToArray () { lock (_Bytes) return _Bytes.ToArray (); }

        // Writing always appends at the end
        public void WriteByte (byte value) { lock (_Bytes) _Bytes.Add (value); }

        public void WriteWord (ushort value) => AppendBytes (BitConverter.GetBytes (value));

        public void WriteUInt32 (uint value) => AppendBytes (BitConverter.GetBytes (value));

        /// <summary>
        /// Writes exactly count bytes of data, padding with zeros when data is shorter.
        /// </summary>
        public void WriteBytes (byte[] data, int count) {
            byte[] field = new byte[count];
            Array.Copy (data, field, Math.Min (count, data.Length));
            AppendBytes (field);
        }

        public void WriteString (string text, int width) => WriteBytes (Encoding.ASCII.GetBytes (text ?? ""), width);

        public void WriteCRC16 () => WriteWord (CRC16 (ToArray (), Count));

        public void WriteCRC32 () => WriteUInt32 (CRC32 (ToArray (), Count));

        public byte ReadByte () => ReadBytes (1)[0];

        public ushort ReadWord () => BitConverter.ToUInt16 (ReadBytes (2), 0);

        public uint ReadUInt32 () => BitConverter.ToUInt32 (ReadBytes (4), 0);

        public byte[] ReadBytes (int count) {
            lock (_Bytes) {
                if (_Position + count > _Bytes.Count)
                    throw new IndexOutOfRangeException (string.Format ("Reading {0} bytes at {1} passes the end of the {2} bytes held", count, _Position, _Bytes.Count));
                byte[] result = _Bytes.GetRange (_Position, count).ToArray ();
                _Position += count;
                return result;
            }
        }

        /// <summary>
        /// Reads a fixed-width field; the text ends at the first zero byte.
        /// </summary>
        public string ReadString (int width) {
            string text = Encoding.ASCII.GetString (ReadBytes (width));
            int end = text.IndexOf ('\0');
            return end < 0 ? text : text.Substring (0, end);
        }

        /// <summary>
        /// Reads the CRC that follows the bytes read so far and says whether it matches them.
        /// </summary>
        public bool ReadCRC16 () {
            int covered = _Position;
            return ReadWord () == CRC16 (ToArray (), covered);
        }

        public bool ReadCRC32 () {
            int covered = _Position;
            return ReadUInt32 () == CRC32 (ToArray (), covered);
        }

        public override string ToString () => BitConverter.ToString (ToArray ()).Replace ('-', ' ');

        private static ushort CRC16 (byte[] data, int count) {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++) {
                crc ^= (ushort)(data[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return crc;
        }

        private static uint CRC32 (byte[] data, int count) {
            uint crc = 0xFFFFFFFF;
            for (int i = 0; i < count; i++) {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }
    }
}
