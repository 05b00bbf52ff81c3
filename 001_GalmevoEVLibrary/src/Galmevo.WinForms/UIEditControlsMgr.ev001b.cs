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
    }
}
