using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Calnoza.WinForms;
using DevExpress.XtraEditors;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Forms
{
    /// <summary>
    /// Settings page of the five custom texts a printed plan's title block may show (each used or not).
    /// </summary>
    public class ucPrintTitleOptions : XtraUserControl, IModuleAppSettingsPage
    {
        /// <summary>
        /// Each row carries its own setter, so AcceptChanges writes every row without knowing which
        /// custom text it belongs to.
        /// </summary>
        readonly List<(CheckEdit use, TextEdit text, Action<bool, string> set)> _Rows = new List<(CheckEdit, TextEdit, Action<bool, string>)>();

        public ucPrintTitleOptions()
        {
            AddRow(PrintOptions.UseCustomText1, PrintOptions.CustomText1, (u, t) => { PrintOptions.UseCustomText1 = u; PrintOptions.CustomText1 = t; });
            AddRow(PrintOptions.UseCustomText2, PrintOptions.CustomText2, (u, t) => { PrintOptions.UseCustomText2 = u; PrintOptions.CustomText2 = t; });
            AddRow(PrintOptions.UseCustomText3, PrintOptions.CustomText3, (u, t) => { PrintOptions.UseCustomText3 = u; PrintOptions.CustomText3 = t; });
            AddRow(PrintOptions.UseCustomText4, PrintOptions.CustomText4, (u, t) => { PrintOptions.UseCustomText4 = u; PrintOptions.CustomText4 = t; });
            AddRow(PrintOptions.UseCustomText5, PrintOptions.CustomText5, (u, t) => { PrintOptions.UseCustomText5 = u; PrintOptions.CustomText5 = t; });
            // The page height fits all rows. Example: 12 + 30 * 5 = 162 pixels.
            Size = new System.Drawing.Size(400, 12 + 30 * _Rows.Count);
        }

        void AddRow(bool use, string text, Action<bool, string> set)
        {
            // Rows are spaced 30 pixels apart from a 12-pixel margin. Example: the fifth row
            // starts at 12 + 30 * 4 = 132.
            int top = 12 + 30 * _Rows.Count;
            // The caption number is 1-based, taken from the row count before this row is added.
            CheckEdit check = new CheckEdit { Text = string.Format(strResources.stCustomTextN, _Rows.Count + 1), Checked = use, Left = 12, Top = top, Width = 110 };
            TextEdit edit = new TextEdit { Text = text, Left = 130, Top = top, Width = 250, Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right };
            Controls.Add(check);
            Controls.Add(edit);
            _Rows.Add((check, edit, set));
        }

        public string GetSettingsCaption()
        {
            return strResources.stPrintTitles;
        }

        public void SetDataContainer(object dataContainer)
        {
        }

        /// <summary>
        /// Every row is written on each accept, changed or not. The rows were read once in the
        /// constructor and are not reloaded.
        /// </summary>
        public bool AcceptChanges(ref bool restartRequired)
        {
            foreach (var row in _Rows)
                row.set(row.use.Checked, row.text.Text);
            return true;
        }

        public bool ProgramOnly()
        {
            return true;
        }

        public void CopyFromProgramSettings()
        {
        }
    }
}
