using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using QuateLio;

namespace Galmevo.WinForms
{
    /// <summary>The settings of one UI class: the named kind of value an editor's Tag says it holds.</summary>
    public class UIClassSettings
    {
        public string Name { get; internal set; }
    }

    /// <summary>A number class: decimals shown in metric and in imperial units, the spin step and the unit.</summary>
    public class UINumberEditSettings : UIClassSettings
    {
        public int NumDecimal { get; set; }
        public int NumDecimalImperial { get; set; }
        public decimal Increment { get; set; } = 1;
        /// <summary>The kind of value held, for converting between held and shown units.</summary>
        public UnitType UnitType { get; set; }
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }

        public int Decimals => UnitsMgr.IsMetric ? NumDecimal : NumDecimalImperial;
    }

    /// <summary>
    /// Sets up number editors, grid columns and repository items from the UI class named in
    /// their Tag (decimals, format, step), and formats coordinates, measures and vectors for the
    /// status bar with the user's units.
    /// </summary>
    public static class UIEditControlsMgr
    {
        static readonly Dictionary<string, UIClassSettings> _Classes = new Dictionary<string, UIClassSettings>();

        static UIEditControlsMgr()
        {
            var L = UnitType.Length;
            Add("MEASURE", 2, 2, 0.1m, L); Add("BENCH_MEASURE", 2, 2, 0.1m, L); Add("HOLE_LENGTH", 2, 2, 0.1m, L);
            Add("DECK_LENGTH", 2, 2, 0.1m, L); Add("DEPTH", 2, 2, 0.1m, L); Add("INTERCEPT", 2, 2, 0.1m, L);
            Add("DECK_TOLERANCE", 2, 2, 0.01m, L); Add("COORD", 3, 3, 1m, L); Add("SMALL_COORD", 3, 3, 0.1m, L);
            Add("HOLE_ANGLE", 1, 1, 1m, UnitType.HoleAngle, -360, 360); Add("TUN_HOLE_ANGLE_NEG", 1, 1, 1m, UnitType.HoleAngle, -90, 90);
            Add("BEARING", 1, 1, 1m, UnitType.Bearing, -360, 360); Add("DIAMETER", 0, 2, 1m, UnitType.holeDiameter);
            Add("DECK_WEIGHT", 1, 1, 1m, UnitType.DeckWeight); Add("PRIMER_WEIGHT", 0, 1, 1m, UnitType.DeckWeight);
            Add("DENSITY", 2, 2, 0.01m, UnitType.Density); Add("LOADING_FACTOR", 2, 2, 0.01m, UnitType.LinearFactor);
            Add("POWDER_FACTOR", 2, 2, 0.01m, UnitType.PowderFactor); Add("TEMPERATURE", 0, 0, 1m, UnitType.Temperature);
            Add("NUMBER", 2, 2, 1m); Add("ROCK_INDEX", 1, 1, 1m);
            Add("DELAY_TIME", 0, 0, 1m, UnitType.NONE, 0, 99999); Add("EBSDELAY_TIME", 0, 0, 1m); Add("EBSDELAY_TIME_SUBMILLISECOND", 1, 1, 0.1m);
            Add("COUNT", 0, 0, 1m); Add("PACK_COUNT", 0, 0, 1m); Add("MAT_TYPE_NUM", 0, 0, 1m); Add("HOLE_TYPE_NUM", 0, 0, 1m);
        }

        static void Add(string name, int metric, int imperial, decimal increment, UnitType unitType = UnitType.NONE, decimal min = 0, decimal max = 0)
        {
            _Classes[name] = new UINumberEditSettings
            {
                Name = name, NumDecimal = metric, NumDecimalImperial = imperial, Increment = increment, UnitType = unitType, MinValue = min, MaxValue = max
            };
        }

        /// <summary>The settings of a UI class; null for a name that is no class.</summary>
        public static UIClassSettings GetUIClassSettings(string uiClass)
        {
            return uiClass != null && _Classes.TryGetValue(uiClass, out UIClassSettings settings) ? settings : null;
        }

        /// <summary>The numeric format of a class in the current units, such as "F2".</summary>
        public static string UINumberFormat(string uiClass)
        {
            return GetUIClassSettings(uiClass) is UINumberEditSettings settings ? "F" + settings.Decimals : "G";
        }

        public static string DecimalFormatStr(string uiClass) => UINumberFormat(uiClass);

        /// <summary>The value in the class's own unit type, as DecimalFormatStr(uiClass, value).</summary>
        public static string DecimalFormatStr(this double value, string uiClass) => DecimalFormatStr(uiClass, value);

        /// <summary>A value in the class's own unit type, converted as below.</summary>
        public static string DecimalFormatStr(string uiClass, double value)
        {
            UnitType unitType = GetUIClassSettings(uiClass) is UINumberEditSettings settings ? settings.UnitType : UnitType.NONE;
            return DecimalFormatStr(uiClass, value, unitType);
        }

        /// <summary>A value converted to the user's units, with the class's decimals and the unit.</summary>
        public static string DecimalFormatStr(string uiClass, double value, UnitType unitType)
        {
            return UnitsMgr.DisplayStrWithUnits(value, unitType, UINumberFormat(uiClass));
        }

        /// <summary>"X: .. Y: .. Z: .." in the user's length units, or the three values put into format.</summary>
        public static string ShowCoords(string format, double x, double y, double z)
        {
            string f = UINumberFormat("COORD");
            string sx = UnitsMgr.DisplayStr(x, UnitType.Length, f), sy = UnitsMgr.DisplayStr(y, UnitType.Length, f), sz = UnitsMgr.DisplayStr(z, UnitType.Length, f);
            return string.IsNullOrEmpty(format) ? $"X: {sx}  Y: {sy}  Z: {sz}" : string.Format(format, sx, sy, sz);
        }

        /// <summary>A length in the user's units put into format as {0} (the number) and {1} (the unit).</summary>
        public static string ShowMeasure(string format, double value)
        {
            return string.Format(format, UnitsMgr.DisplayStr(value, UnitType.Length, UINumberFormat("MEASURE")), UnitsMgr.UnitStr(UnitType.Length));
        }

        /// <summary>
        /// A vector's length, bearing (clockwise from north, 0 to 360) and dip below the horizontal,
        /// both angles given in radians; format takes {0} length, {1} bearing and {2} dip.
        /// </summary>
        public static string ShowVector(string format, double length, double horzAngle, double vertAngle)
        {
            double bearing = horzAngle < 0 ? horzAngle + 2 * Math.PI : horzAngle;
            string l = UnitsMgr.DisplayStrWithUnits(length, UnitType.Length, UINumberFormat("MEASURE"));
            string b = UnitsMgr.DisplayStrWithUnits(bearing, UnitType.Bearing, UINumberFormat("BEARING"));
            string d = UnitsMgr.DisplayStrWithUnits(vertAngle, UnitType.Angle, UINumberFormat("HOLE_ANGLE"));
            return string.IsNullOrEmpty(format) ? $"L: {l}  Brg: {b}  Dip: {d}" : string.Format(format, l, b, d);
        }

        /// <summary>Sets up every editor, grid and repository item on the control and inside it.</summary>
        public static void SetUIEditors(Control parent) => SetUIEditor(parent);

        /// <summary>
        /// Sets up an editor, a repository item, a grid view or control (its columns and items)
        /// or a container (everything inside; a container's own class passes to the editors in it).
        /// </summary>
        public static void SetUIEditor(object editor)
        {
            switch (editor)
            {
                case GridView view:
                    foreach (GridColumn column in view.Columns)
                        Apply(column, column.Tag as string);
                    if (view.GridControl != null)
                        SetUIEditor(view.GridControl);
                    break;
                case GridControl grid:
                    foreach (RepositoryItem item in grid.RepositoryItems)
                        Apply(item, item.Tag as string);
                    if (grid.MainView is GridView main)
                        foreach (GridColumn column in main.Columns)
                            Apply(column, column.Tag as string);
                    break;
                case RepositoryItem item:
                    Apply(item, item.Tag as string);
                    break;
                case Control control:
                    Apply(control, null);
                    break;
            }
        }

        static void Apply(Control control, string inherited)
        {
            string uiClass = GetUIClassSettings(control.Tag as string) != null ? (string)control.Tag : inherited;
            if (control is BaseEdit edit)
                Apply(edit.Properties, uiClass);
            else if (control is GridControl)
                SetUIEditor(control);
            foreach (Control child in control.Controls)
                Apply(child, uiClass);
        }

        static void Apply(GridColumn column, string uiClass)
        {
            if (!(GetUIClassSettings(uiClass) is UINumberEditSettings settings))
                return;
            column.DisplayFormat.FormatType = FormatType.Numeric;
            column.DisplayFormat.FormatString = "F" + settings.Decimals;
            if (column.ColumnEdit != null)
                Apply(column.ColumnEdit, uiClass);
        }

        static void Apply(RepositoryItem item, string uiClass)
        {
            if (!(GetUIClassSettings(uiClass) is UINumberEditSettings settings))
                return;
            string format = "F" + settings.Decimals;
            item.DisplayFormat.FormatType = FormatType.Numeric;
            item.DisplayFormat.FormatString = format;
            item.EditFormat.FormatType = FormatType.Numeric;
            item.EditFormat.FormatString = format;
            if (item is RepositoryItemTextEdit text)
                text.Mask.EditMask = format;
            if (item is RepositoryItemSpinEdit spin)
            {
                spin.IsFloatValue = settings.Decimals > 0;
                spin.Increment = settings.Increment;
                if (settings.MinValue != 0 || settings.MaxValue != 0)
                {
                    spin.MinValue = settings.MinValue;
                    spin.MaxValue = settings.MaxValue;
                }
            }
        }
    }
}
