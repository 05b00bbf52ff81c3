namespace Galmevo.WinForms
{
    // Piece of ev001c's UIEditControlsMgr (display of measures in the user's units) that ev001b's
    // files need before that class lands; drop this file once it has.
    public static partial class UIEditControlsMgr
    {
        public static string ShowMeasure(string format, double value)
        {
            return string.Format(format, QuateLio.UnitsMgr.Convert(value, QuateLio.UnitType.Length).ToString("f2"), QuateLio.UnitsMgr.UnitStr(QuateLio.UnitType.Length));
        }

        public static string ShowCoords(string format, double x, double y, double z)
        {
            return string.Format(format, QuateLio.UnitsMgr.Convert(x, QuateLio.UnitType.Length).ToString("f2"),
                QuateLio.UnitsMgr.Convert(y, QuateLio.UnitType.Length).ToString("f2"), QuateLio.UnitsMgr.Convert(z, QuateLio.UnitType.Length).ToString("f2"));
        }

        public static string ShowVector(string format, double length, double horzAngle, double vertAngle)
        {
            string l = ShowMeasure("{0}{1}", length);
            string b = (horzAngle < 0 ? horzAngle + 2 * System.Math.PI : horzAngle).ToString("f3");
            string d = vertAngle.ToString("f3");
            return string.IsNullOrEmpty(format) ? $"L: {l}  Brg: {b}  Dip: {d}" : string.Format(format, l, b, d);
        }
    }
}
