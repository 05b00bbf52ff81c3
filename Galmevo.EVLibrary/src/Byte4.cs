/*
 * Holds four bytes taken in R, G, B, A order from an array and turns them into a packed integer, a
 * System.Drawing color or a comma-separated string.
 */
using System;

namespace Galmevo.EVLibrary
{
    struct Byte4
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Byte4(byte[] input)
        {
            this.R = input[0];
            this.G = input[1];
            this.B = input[2];
            this.A = input[3];
        }

        public Byte4(byte[] input, int offset)
        {
            this.R = input[offset];
            this.G = input[offset + 1];
            this.B = input[offset + 2];
            this.A = input[offset + 3];
        }

        /// <summary>
        /// BitConverter follows the machine's byte order, so on a little-endian machine R becomes
        /// the low byte: R=1, G=2, B=0, A=0 gives 1 + 2·256 = 513.
        /// </summary>
        public uint ToUInt32()
        {
            byte[] bytes = new byte[4] { this.R, this.G, this.B, this.A };
            return BitConverter.ToUInt32(bytes, 0);

        }

        public System.Drawing.Color ToColor()
        {
            return System.Drawing.Color.FromArgb((int)this.A, (int)this.R, (int)this.G, (int)this.B);
        }


        public override string ToString()
        {
            return this.R.ToString() + ", " + this.G.ToString() + ", " + this.B.ToString() + ", " + this.A.ToString();
        }
    }
}
