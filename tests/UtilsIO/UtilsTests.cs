/*
 * Three helpers are checked: sorting by a text key spec and by natural order of numbers in
 * strings, a byte stream whose written fields and CRC32 read back, and a minimum first bracketed
 * and then searched for.
 */
using System.Collections.Generic;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using Xunit;

namespace Tests.UtilsIO
{
    public class UtilsTests
    {
        class Row { public string Name { get; set; } public double Length; }

        [Fact]
        public void ComparersSortByKeysAndNumbersInText()
        {
            List<Row> rows = new List<Row> { new Row { Name = "b", Length = 1 }, new Row { Name = "a", Length = 1 }, new Row { Name = "c", Length = 2 } };
            // Length descending first, then Name ascending: c (length 2) leads, and a and b, tied
            // at 1, follow by name.
            rows.Sort(new DynamicComparer<Row>("Length DESC, Name"));
            Assert.Equal(new[] { "c", "a", "b" }, rows.ConvertAll(r => r.Name));

            List<string> ids = new List<string> { "R10", "r2", "R2a", "R1" };
            // Digit runs compare by value, so R2 comes before R10, and r2 falls between R1 and R2a
            // despite its lowercase letter.
            ids.Sort(StringLogicalComparer.Compare);
            Assert.Equal(new[] { "R1", "r2", "R2a", "R10" }, ids);
        }

        [Fact]
        public void ByteStreamReadsBackWhatItWroteAndItsCrcCatchesAChangedByte()
        {
            ByteArrayStream bs = new ByteArrayStream();
            bs.WriteByte(7);
            bs.WriteWord(0xBEEF);
            bs.WriteUInt32(123456789);
            bs.WriteString("ROW1", 6);
            bs.WriteCRC32();

            ByteArrayStream read = new ByteArrayStream();
            read.AppendBytes(bs.ToArray());
            Assert.Equal(7, read.ReadByte());
            Assert.Equal(0xBEEF, read.ReadWord());
            Assert.Equal(123456789u, read.ReadUInt32());
            Assert.Equal("ROW1", read.ReadString(6));
            Assert.True(read.ReadCRC32());

            byte[] bytes = bs.ToArray();
            // Flips one bit in a data byte ahead of the four CRC bytes.
            bytes[3] ^= 1;
            ByteArrayStream corrupt = new ByteArrayStream();
            corrupt.AppendBytes(bytes);
            // Skips straight to the last four bytes, the CRC, so the check runs without reading
            // the fields first.
            corrupt.MoveForward(bytes.Length - 4);
            Assert.False(corrupt.ReadCRC32());
        }

        [Fact]
        public void MinimumIsBracketedAndFound()
        {
            FunctionOfX f = (x, data) => (x - (double)data) * (x - (double)data);
            double a = 0, b = 0.05, c = 0, xmin = 0;
            // From a = 0 and b = 0.05, the bracket is widened until f(b) is no greater than f at
            // either end; for (x - 3)^2 that triple must enclose 3.
            CalnozaUtils.BracketData(ref a, ref b, ref c, f, 3.0);
            Assert.True(f(b, 3.0) <= f(a, 3.0) && f(b, 3.0) <= f(c, 3.0));
            // The search narrows the bracket to a tolerance of 0.0001; the result is checked to
            // three decimals.
            CalnozaUtils.FunctionMin(a, b, c, 0.0001, f, ref xmin, 3.0);
            Assert.Equal(3.0, xmin, 3);
        }
    }
}
