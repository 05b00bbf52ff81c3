/*
 * Edits whether loading decks are drawn in custom colours and, for a design, the colour of each
 * product. SetDataContainer picks the target: a DefaultValues' LoadingVisualisationPrefs fills the
 * grid with one row per qualifying explosive of the current blast context, each row's Tag holding
 * its resource and its colour kept as the back colour of the second cell. Anything else leaves the
 * grid empty and loads only the check box from user preferences. Clicking a colour cell edits it
 * through a colour dialog, and AcceptChanges rebuilds the stored colours from the grid rows.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Calnoza.WinForms;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign.Classes;
using Galmevo.CommonDesign.Properties;
using Galmevo.RMLibrary;
using static Calnoza.WinForms.AppUtils;

namespace Galmevo.CommonDesign.Forms
{
    /// <summary>
    /// The loading colours page: whether decks are drawn in custom colours, and the colour of each
    /// product of the design that comes from the cloud catalogue (click a colour to change it).
    /// Without a design only the starting choice for new designs is kept.
    /// </summary>
    public class ucLoadingVisualisationPrefs : XtraUserControl, IModuleAppSettingsPage, IucTranslationCheck
    {
        private readonly LabelControl labelHeading = new LabelControl { Name = "labelHeading", Text = StrResources.stLoadingVisualisationOptions };
        private readonly CheckEdit checkEnable = new CheckEdit { Name = "checkEnable", Text = "Draw decks in custom colours" };
        private readonly LabelControl labelNote = new LabelControl { Name = "labelNote", Text = StrResources.stLoadingVisualisationNotCosmos, AutoSize = true };
        /// <summary>
        /// Both columns are read-only, so colours change only through GridColours_CellClick.
        /// </summary>
        private readonly DataGridView gridColours = new DataGridView
        {
            Name = "gridColours", Height = 220, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, SelectionMode = DataGridViewSelectionMode.CellSelect
        };
        /// <summary>
        /// The design's colour preferences; null when the page edits the starting value for new
        /// designs.
        /// </summary>
        private LoadingVisualisationPrefs _Settings;

        public ucLoadingVisualisationPrefs()
        {
            var panel = PrefsPageLayout.Begin(this, labelHeading);
            PrefsPageLayout.Add(panel, checkEnable, 420);
            PrefsPageLayout.Add(panel, labelNote, 420);
            PrefsPageLayout.Add(panel, gridColours, 420);
            gridColours.Columns.Add(new DataGridViewTextBoxColumn { Name = "colProduct", HeaderText = "Product", ReadOnly = true });
            gridColours.Columns.Add(new DataGridViewTextBoxColumn { Name = "colColour", HeaderText = "Colour", ReadOnly = true });
            gridColours.CellClick += GridColours_CellClick;
            // Keeps the grid usable only while custom colours are on and a design is being edited.
            checkEnable.CheckedChanged += (s, e) => gridColours.Enabled = checkEnable.Checked && _Settings != null;
        }

        public string GetSettingsCaption() => StrResources.stLoadingVisualisationOptions;

        public bool ProgramOnly() => false;

        public void SetDataContainer(object dataContainer)
        {
            _Settings = (dataContainer as DefaultValues)?.LoadingVisualisationPrefs;
            // Rows are cleared first so a repeated call does not list a product twice.
            gridColours.Rows.Clear();
            if (_Settings == null)
            {
                labelHeading.Text += " ( " + StrResources.stStartingValuesPrefs + " )";
                CopyFromProgramSettings();
                return;
            }
            checkEnable.Checked = _Settings.EnableCustomColours;
            if (BlastContext.Context?.Resources != null)
            {
                // Lists only products that pass IsValidCosmos, leaving out the air resource.
                foreach (ExplResource expl in BlastContext.Context.Resources.OfType<ExplResource>().Where(x => x.IsValidCosmos && x.GetGRID() != ExplResource.GRID_AIR))
                {
                    // A stored colour keyed by the product's GRID wins; otherwise the product's
                    // default explosive colour is shown.
                    Color colour = _Settings.CustomColours.TryGetValue(expl.GetGRID(), out var record) ? record.DisplayColor : LoadingColourLookup.GetDefaultExplosiveColor(expl);
                    // The colour cell has empty text; its value lives only in the cell's back
                    // colour, which AcceptChanges reads.
                    int row = gridColours.Rows.Add(expl.GetEditStr(), "");
                    gridColours.Rows[row].Tag = expl;
                    gridColours.Rows[row].Cells[1].Style.BackColor = colour;
                }
            }
            gridColours.Enabled = checkEnable.Checked;
        }

        private void GridColours_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks (row -1) and clicks in the product column are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex != 1)
                return;
            DataGridViewCell cell = gridColours.Rows[e.RowIndex].Cells[1];
            // The dialog opens on the cell's current colour and writes back only on OK.
            using (ColorDialog dlg = new ColorDialog { Color = cell.Style.BackColor })
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    cell.Style.BackColor = dlg.Color;
        }

        public bool AcceptChanges(ref bool restartRequired)
        {
            if (_Settings == null)
            {
                // Without a design only the check box is saved, under the same key
                // CopyFromProgramSettings reads.
                UserData.SetValue(LoadingVisualisationPrefs.PREF_NODENAME + "/" + LoadingVisualisationPrefs.PREF_EnableCustomColours, checkEnable.Checked);
                return true;
            }
            _Settings.EnableCustomColours = checkEnable.Checked;
            // The map is rebuilt from the grid, so every listed product gets a record even when it
            // still shows its default colour, and products not listed lose theirs; if two rows
            // share a GRID the later row is kept.
            _Settings.CustomColours.Clear();
            foreach (DataGridViewRow row in gridColours.Rows)
            {
                ExplResource expl = (ExplResource)row.Tag;
                _Settings.CustomColours[expl.GetGRID()] = new LoadingVisualisationRecord
                {
                    RID = expl.GetRID(), GRID = expl.GetGRID(), Explosive = expl.GetEditStr(), DisplayColor = row.Cells[1].Style.BackColor
                };
            }
            return true;
        }

        public void CopyFromProgramSettings()
        {
            // Falls back to DEF_EnableCustomColours when no value is stored.
            checkEnable.Checked = UserData.asBool(LoadingVisualisationPrefs.PREF_NODENAME + "/" + LoadingVisualisationPrefs.PREF_EnableCustomColours, LoadingVisualisationPrefs.DEF_EnableCustomColours);
        }

        public int GetNumTranslationViews() => 1;

        public void ShowTranslationView(int view)
        {
        }
    }
}
