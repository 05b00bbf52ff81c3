/*
 * Settings page for the two print images, whose file paths live in PrintOptions. Loading or
 * clearing an image writes the path to PrintOptions immediately, so AcceptChanges has nothing to
 * collect and returns true. SetImage shows a scaled copy of the file in the matching editor.
 * Clearing the first image falls back to a default logo in the Reports subfolder; clearing the
 * second simply empties it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Calnoza.WinForms;
using Galmevo.SPUground.Classes;
using QuateLio;

namespace Galmevo.SPUground.Forms
{
    public partial class ucPrintOptions : DevExpress.XtraEditors.XtraUserControl, IModuleAppSettingsPage, IucTranslationCheck
    {
        public ucPrintOptions()
        {
            InitializeComponent();
            SetControlValues();
        }

        private void SetControlValues()
        {
            SetImage(pictureEdit1, PrintOptions.Image1Location);
            SetImage(pictureEdit2, PrintOptions.Image2Location);
        }

        private void SetImage(DevExpress.XtraEditors.PictureEdit edit, string location)
        {
            try
            {
                // An empty or missing path blanks the editor, and a file that fails to load is
                // silently ignored, leaving the previous image in place.
                if (location != "" && File.Exists(location))
                {
                    Image image = new Bitmap(location);
                    // The bitmap is stretched to the editor's current size regardless of aspect
                    // ratio, so a 200x100 editor gets a 200x100 image.
                    edit.Image = new Bitmap(image, new Size(edit.Width, edit.Height));
                }
                else
                    edit.Image = null;
            }
            catch (Exception)
            {
            }
        }

        private void GetControlValues()
        {
        }

        #region IModuleAppSettingsPage Members

        public string GetSettingsCaption()
        {
            return Properties.strResources.stPrintOptions;
        }

        public bool AcceptChanges(ref bool restartRequired)
        {
            // restartRequired is never changed, so accepting this page never asks for a restart.
            GetControlValues();

            return true;
        }

        public void SetDataContainer(object dataContainer)
        {
        }

        #endregion

        private void btnLoad1_Click(object sender, EventArgs e)
        {
            // Opening the dialog on the current path starts the user where the image already
            // lives.
            openFileDialog1.FileName = PrintOptions.Image1Location;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                PrintOptions.Image1Location = openFileDialog1.FileName;
                SetImage(pictureEdit1, PrintOptions.Image1Location);
            }
        }

        private void btnLoad2_Click(object sender, EventArgs e)
        {
            openFileDialog1.FileName = PrintOptions.Image2Location;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                PrintOptions.Image2Location = openFileDialog1.FileName;
                SetImage(pictureEdit2, PrintOptions.Image2Location);
            }
        }

        private void btnClear1_Click(object sender, EventArgs e)
        {
            // If the default logo is missing, the location is reset to empty and the editor is
            // blanked.
            PrintOptions.Image1Location = Path.Combine(AppUtils.GetAppSubfolder("Reports", false), "GalmevoLogo.jpg");
            if (File.Exists(PrintOptions.Image1Location))
                SetImage(pictureEdit1, PrintOptions.Image1Location);
            else
            {
                PrintOptions.Image1Location = "";
                pictureEdit1.Image = null;
            }
        }

        private void btnClear2_Click(object sender, EventArgs e)
        {
            PrintOptions.Image2Location = "";
            pictureEdit2.Image = null;
        }

        /// <summary>
        /// Returning true marks this page as program-wide settings only.
        /// </summary>
        public bool ProgramOnly()
        {
            return true;
        }

        public void CopyFromProgramSettings()
        {
        }

        private void ucPrintOptions_Load(object sender, EventArgs e)
        {
            // The filter and the hint label list the same five extensions.
            openFileDialog1.Filter = Utilities.BuildFilter(Properties.strResources.stGraphicsFiles, "*.bmp", "*.jpg", "*.jpeg", "*.gif", "*.png");
            labelControl3.Text = Properties.strResources.stGraphicsFiles + @" (*.bmp, *.jpg, *.jpeg, *.gif, *.png)";
        }

        // IucTranslationCheck Members

        public int GetNumTranslationViews()
        {
            return 1;
        }

        public void ShowTranslationView(int view)
        {
        }
    }
}
