/*
 * Builds a settings dialog from module and page pairs. The constructor asks each module to create
 * its page, hands the page its data container, and adds it to both the page list and the panel,
 * then selects the start page. Choosing a list entry shows that page and enables the Program
 * Settings button unless the page is program-only; the button copies the program settings into the
 * current page. OK runs AcceptPages, which sets DialogResult to OK only when every page accepts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Calnoza.WinForms {
    /// <summary>
    /// The settings dialog: a list of pages and the chosen page beside it. OK asks each page to
    /// accept its changes (the dialog stays on a page that refuses); Cancel leaves the settings as
    /// they were.
    /// </summary>
    public class frmAppSettings : XtraForm {
        /// <summary>
        /// _Pages and _List.Items are filled together, so a list index is also the index of its
        /// page; CurrentPage and ShowPage rely on this.
        /// </summary>
        private readonly List<IModuleAppSettingsPage> _Pages = new List<IModuleAppSettingsPage> ();
        private readonly ListBox _List = new ListBox { Dock = DockStyle.Left, Width = 200, IntegralHeight = false };
        private readonly Panel _PagePanel = new Panel { Dock = DockStyle.Fill, Padding = new Padding (8) };
        private readonly Button _BtnProgram = new Button { Text = "Program Settings", AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Bottom };

        /// <summary>
        /// Null while nothing is selected, as when no module created a page.
        /// </summary>
        public IModuleAppSettingsPage CurrentPage => _List.SelectedIndex < 0 ? null : _Pages[_List.SelectedIndex];

        internal frmAppSettings (string caption, List<KeyValuePair<IModuleAppSettings, ModuleAppSettingsItem>> items, string startPage) {
            Text = string.IsNullOrEmpty (caption) ? "Options" : caption;
            Size = new Size (820, 560);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;

            // With DialogResult None, neither Enter nor a click closes the dialog by itself;
            // AcceptPages decides.
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.None };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var bottom = new TableLayoutPanel { Dock = DockStyle.Bottom, Height = 40, ColumnCount = 4, Padding = new Padding (6) };
            bottom.ColumnStyles.Add (new ColumnStyle (SizeType.AutoSize));
            bottom.ColumnStyles.Add (new ColumnStyle (SizeType.Percent, 100));
            bottom.ColumnStyles.Add (new ColumnStyle (SizeType.AutoSize));
            bottom.ColumnStyles.Add (new ColumnStyle (SizeType.AutoSize));
            bottom.Controls.Add (_BtnProgram, 0, 0);
            bottom.Controls.Add (btnOK, 2, 0);
            bottom.Controls.Add (btnCancel, 3, 0);
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            // Docking runs from the last control added, so bottom takes the lower edge, the list
            // takes the left of what remains, and the panel fills the rest.
            Controls.Add (_PagePanel);
            Controls.Add (_List);
            Controls.Add (bottom);

            btnOK.Click += (s, e) => AcceptPages ();
            _BtnProgram.Click += (s, e) => CurrentPage?.CopyFromProgramSettings ();
            _List.SelectedIndexChanged += (s, e) => ShowPage (_List.SelectedIndex);

            int start = 0;
            foreach (KeyValuePair<IModuleAppSettings, ModuleAppSettingsItem> item in items) {
                IModuleAppSettingsPage page = item.Key.CreateSettingsPage (item.Value.PageName);
                // A module returns null for a page name it does not provide, and that entry is
                // skipped.
                if (page == null)
                    continue;
                page.SetDataContainer (item.Value.DataContainer);
                // start is read before Add, so it is this page's index; if no page matches it
                // stays 0, and if several match the last one wins.
                if (item.Value.PageName == startPage)
                    start = _Pages.Count;
                _Pages.Add (page);
                _List.Items.Add (page.GetSettingsCaption () ?? item.Value.PageName);
                if (page is Control control) {
                    control.Dock = DockStyle.Fill;
                    control.Visible = false;
                    _PagePanel.Controls.Add (control);
                }
            }
            if (_Pages.Count > 0)
                _List.SelectedIndex = start;
            // With a single page the list is hidden, and the panel takes its space.
            _List.Visible = _Pages.Count > 1;
        }

        private void ShowPage (int inx) {
            if (inx < 0)
                return;
            foreach (Control c in _PagePanel.Controls)
                c.Visible = c == _Pages[inx] as Control;
            _BtnProgram.Enabled = !_Pages[inx].ProgramOnly ();
        }

        private void AcceptPages () {
            bool restartRequired = false;
            for (int i = 0; i < _Pages.Count; i++) {
                // Any page may set restartRequired; on the first refusal that page is selected,
                // later pages are not asked, and earlier pages have already accepted.
                if (!_Pages[i].AcceptChanges (ref restartRequired)) {
                    _List.SelectedIndex = i;
                    return;
                }
            }
            if (restartRequired)
                MessageBoxEnh.Show (this, "Some of the changes take effect when the program is next started.", Text);
            // Setting this on a modal dialog closes it with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
