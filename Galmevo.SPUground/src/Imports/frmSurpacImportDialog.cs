/*
 * Shows a modal dialog that gathers a file name, an import kind and a column template, then hands
 * them to an SPUGImportSurpacSTR importer that adds the file's data to the given blast. The public
 * Execute methods fix the mode before the form is shown. Load fills the type combo and the
 * template list, with built-in templates first and then the .SRT files from the Templates app-data
 * folder. UpdateEnableState re-derives the button states after every file, type or selection
 * change. Template add, edit, delete and duplicate write straight to disk, and ProcessImport
 * reports counts and tells the caller whether to zoom to all.
 */
using Calnoza.WinForms;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Properties;
using QuateLio;
using SHOTPlus.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Galmevo.SPUground.Imports
{
  public partial class frmSurpacImportDialog : DevExpress.XtraEditors.XtraForm, IFormTranslationCheck
  {
    /// <summary>
    /// Import kind requested by the caller; Unknown lets the user pick in the combo and starts on
    /// combo index 0.
    /// </summary>
    private enum ImportMode : int
    {
      Unknown,
      Blastholes,
      Strings,
      Surfaces,
    }

    /// <summary>
    /// Execute sets this before ShowDialog so that the Load handler reads the caller's mode.
    /// </summary>
    private ImportMode _ImportMode = ImportMode.Blastholes;
    /// <summary>
    /// User template folder, filled in SetTemplates and passed to the template editor dialog.
    /// </summary>
    private string _TemplatePath;
    /// <summary>
    /// Built-in templates occupy the first list entries, so a list index below Count means a
    /// built-in and any higher index means a user file.
    /// </summary>
    List<SurpacTemplate> _SystemTemplates = new List<SurpacTemplate>();
    /// <summary>
    /// Stays true until Load has filled the controls, so the preview handler does not read the file
    /// while the controls are still being set up.
    /// </summary>
    private bool _Loading = true;
    /// <summary>
    /// Persists window size and location, the selected template index and the ring checkbox between
    /// sessions; it is saved in FormClosing.
    /// </summary>
    private UserInterfacePrefsMgr _UIPrefs;
    /// <summary>
    /// Search pattern for listing template files; TEMPLATE_EXT is appended to a name when building
    /// its path.
    /// </summary>
    public static string TEMPLATE_SEARCH = "*.SRT";
    public static string TEMPLATE_EXT = ".SRT";

    public static bool ExecuteBlastHoles(IWin32Window owner, SPUGBlast blast, out bool zoomAll)
    {
      return Execute(owner, ImportMode.Blastholes, blast, out zoomAll);
    }

    public static bool ExecuteStrings(IWin32Window owner, SPUGBlast blast, out bool zoomAll)
    {
      return Execute(owner, ImportMode.Strings, blast, out zoomAll);
    }

    public static bool ExecuteSurfaces(IWin32Window owner, SPUGBlast blast, out bool zoomAll)
    {
      return Execute(owner, ImportMode.Surfaces, blast, out zoomAll);
    }


    public static bool Execute(IWin32Window owner, SPUGBlast blast, out bool zoomAll)
    {
      return Execute(owner, ImportMode.Unknown, blast, out zoomAll);
    }

    /// <summary>
    /// Control values are read after ShowDialog returns OK but before the using block disposes the
    /// form. Combo index 0, the blasthole entry, becomes importLinesAsHoles. On cancel nothing is
    /// imported and zoomAll is false.
    /// </summary>
    private static bool Execute(IWin32Window owner, ImportMode mode, SPUGBlast blast, out bool zoomAll)
    {
      using (frmSurpacImportDialog form = new frmSurpacImportDialog())
      {
        form._ImportMode = mode;
        if (DialogResult.OK == form.ShowDialog(owner))
        {
          ProcessImport(blast, form.editFilename.Text, form.GetTemplate(),
            form.comboImportType.SelectedIndex == 0, form.checkAutoCreateRings.Checked, form.checkReverseHoleCoordinates.Checked, out zoomAll);
          return true;
        }
        else
        {
          zoomAll = false;
          return false;
        }
      }
    }

    public frmSurpacImportDialog()
    {
      InitializeComponent();

      // Created after InitializeComponent because it is handed the form with its controls.
      _UIPrefs = new UserInterfacePrefsMgr(this);
    }

    private void frmTextImportDialog_Load(object sender, EventArgs e)
    {
      // Registers which state persists; the values are written by Save in FormClosing.
      _UIPrefs.RememberForm(UIPrefsFormResize.SizeAndLocation);
      _UIPrefs.RememberProperty(listboxTemplates, "SelectedIndex");
      _UIPrefs.RememberProperty(checkAutoCreateRings, "Checked");

      // Item order fixes the indices: 0 blastholes, 1 strings, 2 surfaces, matching the switch
      // below and the index-0 checks in UpdateEnableState and Execute.
      comboImportType.Properties.Items.Add(strResources.stImportSurpacBlastholes);
      comboImportType.Properties.Items.Add(strResources.stImportSurpacStrings);
      comboImportType.Properties.Items.Add(strResources.stImportSurpacSurfaces);

      switch(_ImportMode)
      {
        case ImportMode.Unknown:
        case ImportMode.Blastholes:
          comboImportType.SelectedIndex = 0;
          break;
        case ImportMode.Strings:
          comboImportType.SelectedIndex = 1;
          break;
        case ImportMode.Surfaces:
          comboImportType.SelectedIndex = 2;
          break;
      }

      // The type can only be changed when the dialog was opened through the generic Execute.
      comboImportType.Enabled = _ImportMode == ImportMode.Unknown;

      SetTemplates();
      // Cleared only after the template list is filled; UpdateEnableState then sets the initial
      // button states.
      _Loading = false;
      UpdateEnableState();
    }

    private void frmTextImportDialog_Shown(object sender, EventArgs e)
    {
      AnalyticsService.Instance.TrackFormView(this);
    }

    private void UpdateEnableState()
    {
      // Import stays disabled until the typed or browsed path exists on disk.
      btnImport.Enabled = File.Exists(editFilename.Text);
      // Templates only matter for blasthole import, so the whole group is disabled for the other
      // types.
      groupTemplates.Enabled = comboImportType.SelectedIndex == 0;
      // Edit and Delete apply only to user templates, since built-ins have no file; with five
      // built-ins, index 5 is the first user file.
      btnEditTemplate.Enabled = listboxTemplates.SelectedIndex >= _SystemTemplates.Count;
      btnDeleteTemplate.Enabled = listboxTemplates.SelectedIndex >= _SystemTemplates.Count;
      // Duplicate works for any selection, built-in or user.
      btnDuplicateTemplate.Enabled = listboxTemplates.SelectedIndex > -1;
    }

    private void frmTextImportDialog_FormClosing(object sender, FormClosingEventArgs e)
    {
      String errorMsg;

      // Validation runs only when closing with OK; a failure shows the message and keeps the
      // dialog open. Preferences are saved on every close attempt, including blocked ones.
      if (DialogResult == DialogResult.OK)
      {
        if (Validate(out errorMsg) == false)
        {
          DevExpress.XtraEditors.XtraMessageBox.Show(errorMsg);
          e.Cancel = true;
        }
      }
      _UIPrefs.Save();
    }

    private void spinHeaderLines_EditValueChanged(object sender, EventArgs e)
    {
      if (!_Loading)
      {
        ShowData();
      }
    }

    private void ShowData()
    {
      ShowData(editFilename.Text);
    }

    /// <summary>
    /// Preview of the file's start: a missing file leaves the memo as it was. The counter is
    /// incremented after each append and the loop breaks once it exceeds 10, so at most 11 lines
    /// are shown.
    /// </summary>
    private void ShowData(string filename)
    {
      if (!File.Exists(filename))
      {
        return;
      }

      string[] lines = File.ReadAllLines(filename);

      memoHeader.Text = "";
      int line = 0;
      foreach (string str in lines)
      {
        memoHeader.Text += str + Environment.NewLine;
        line++;
        if (line > 10)
        {
          break;
        }
      }
    }

    /// <summary>
    /// Only checks that a type is selected; a missing file is prevented by the disabled Import
    /// button instead.
    /// </summary>
    private bool Validate(out string errorMsg)
    {
      if (comboImportType.SelectedIndex < 0)
      {
        errorMsg = strResources.stImportValidateNoType;
        return false;
      }

      errorMsg = "";
      return true;
    }

    private void comboImportType_SelectedIndexChanged(object sender, EventArgs e)
    {
      UpdateEnableState();
    }

    private void btnImport_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Offers .str files plus all files, starting in the folder stored under
    /// SurpacImport/LastFolder. A preview error is reported but the chosen name is kept, and the
    /// folder is stored either way.
    /// </summary>
    private void editFilename_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
      using (OpenFileDialog dlg = new OpenFileDialog())
      {
        dlg.Filter = Utilities.BuildFilterAllFiles(strResources.stStrFiles, "*.str");
        dlg.InitialDirectory = AppUtils.UserData.asString("SurpacImport/LastFolder", "");
        if (dlg.ShowDialog() == DialogResult.OK)
        {
          editFilename.Text = dlg.FileName;
          try
          {
            ShowData(dlg.FileName);
          }
          catch (Exception ex)
          {
            DevExpress.XtraEditors.XtraMessageBox.Show(strResources.stFileAccessError + ex.Message);
          }
          AppUtils.UserData.SetValue("SurpacImport/LastFolder", Path.GetDirectoryName(dlg.FileName));
        }
      }
      UpdateEnableState();
    }

    /// <summary>
    /// IFormTranslationCheck: this form has a single view.
    /// </summary>
    public int GetNumTranslationViews()
    {
      return 1;
    }

    public void ShowTranslationView(int view)
    {
      Show(); // only one view, so just show it
    }

    /// <summary>
    /// The blast's count before the import picks the report. An empty blast gets a plain result
    /// message and always zooms to all. Otherwise the user chooses between Zoom all (returns 1) and
    /// Keep view (returns 2), and only a return of 1 sets zoomAll.
    /// </summary>
    private static void ProcessImport(SPUGBlast project, String filename, SurpacTemplate template,
      bool importLinesAsHoles, bool autoCreateRings, bool reverseHoleCoordinates, out bool zoomAll)
    {
      int before = project.GetCount();
      SPUGImportSurpacSTR strImporter = new SPUGImportSurpacSTR(template);
      strImporter.ImportLinesAsHoles = importLinesAsHoles;
      strImporter.AutoCreateRings = autoCreateRings;
      strImporter.ReverseHoleCoordinates = reverseHoleCoordinates;
      int numRows, numSkipped, numErrors, numAdded;
      strImporter.ImportSurpacStrFile(project, filename, out numRows, out numSkipped, out numErrors, out numAdded);

      if (before == 0)
      {
        MessageBoxEnh.Show(
            String.Format(strResources.stSTRImportResult, Path.GetFileName(filename), numRows, numSkipped, numErrors, numAdded),
            strResources.stSTRImportCaption);

        zoomAll = true;
      }
      else
      {
        int msgRet = MessageBoxEnh.Show(
            String.Format(strResources.stSTRImportResult, Path.GetFileName(filename), numRows, numSkipped, numErrors, numAdded),
            strResources.stSTRImportCaption,
            null,
            MessageBoxIcon.Exclamation,
            new MessageBoxEnhButton(strResources.stZoomAll, 1, "", false, false),
                   new MessageBoxEnhButton(strResources.stKeepView, 2, "", true, false));
        zoomAll = (msgRet == 1);
      }
    }

    private void editFilename_EditValueChanged(object sender, EventArgs e)
    {
      UpdateEnableState();
    }

    /// <summary>
    /// Templates live as &lt;Templates folder&gt;\&lt;name&gt;.SRT; these helpers build the paths
    /// used to read, write and delete them.
    /// </summary>
    public static string TemplatePath()
    {
      return AppUtils.GetAppDataSubfolder("Templates");
    }

    public static string GetTemplateFullFilename(string templateName)
    {
      return Path.Combine(TemplatePath(), templateName + TEMPLATE_EXT);
    }

    /// <summary>
    /// Runs once from Load; built-ins are added in order so that their list indices equal their
    /// positions in _SystemTemplates.
    /// </summary>
    private void SetTemplates()
    {
      // Surpac / AutoShot format buit-in
      _SystemTemplates.Add(new SurpacTemplate("All blasthole data", new int[] { 2, 1, 3, 5, 0, 8 }));
      _SystemTemplates.Add(new SurpacTemplate("Blastholes, no diameter", new int[] { 2, 1, 3, 5, 0 }));

      // Aegis format builtin
      _SystemTemplates.Add(new SurpacTemplate("Aegis: Ring ID, Y, X, Z, ?, ?, ?, Hole ID", new int[] { 2, 1, 3, 0, 7, -1}));
      _SystemTemplates.Add(new SurpacTemplate("Aegis: ?, Y, X, Z, ?, ?, Ring ID, Hole ID", new int[] { 2, 1, 3, 6, 7, -1}));

      // Ring design format builtin
      _SystemTemplates.Add(new SurpacTemplate("Ring design: ?, Y, X, Z, ?, length,,,, diameter,,,,,,,,explosive ", new int[] { 2, 1, 3, -1, 8, 9 }));

      // The list is rebuilt with the built-ins first, then the user files, keeping the index rule
      // used by UpdateEnableState and GetTemplate.
      listboxTemplates.Items.Clear();
      foreach (SurpacTemplate t in _SystemTemplates)
      {
        listboxTemplates.Items.Add(t.Name);
      }

      // Look in user data folder
      _TemplatePath = AppUtils.GetAppDataSubfolder("Templates");

      var templateDir = new DirectoryInfo(_TemplatePath);
      // User templates are listed by file name without extension; a file is only read when it is
      // imported, edited or duplicated.
      foreach (FileInfo f in templateDir.GetFiles(TEMPLATE_SEARCH))
      {
        listboxTemplates.Items.Add(Path.GetFileNameWithoutExtension(f.Name));
      }

      // Starts on the first built-in template.
      listboxTemplates.SelectedIndex = 0;
    }

    /// <summary>
    /// No selection falls back to the first built-in; a built-in index returns the in-memory
    /// object; any later index loads the file named by the selected text.
    /// </summary>
    private SurpacTemplate GetTemplate()
    {
      if (listboxTemplates.SelectedIndex < 0)
      {
        return _SystemTemplates[0];
      }
      if (listboxTemplates.SelectedIndex < _SystemTemplates.Count)
      {
        return _SystemTemplates[listboxTemplates.SelectedIndex];
      }
      else
      {
        return SurpacTemplate.CreateFromFile(GetTemplateFullFilename((string)listboxTemplates.SelectedItem));
      }
    }

    /// <summary>
    /// The new template is saved under its own name, appended and selected; its index is past the
    /// built-ins, so Edit and Delete become enabled.
    /// </summary>
    private void btnAddTemplate_Click(object sender, EventArgs e)
    {
      SurpacTemplate template;
      if (frmEditSurpacTemplate.ExecuteNew(this, _TemplatePath, out template))
      {
        template.SaveToFile(GetTemplateFullFilename(template.Name));
        listboxTemplates.Items.Add(template.Name);
        listboxTemplates.SelectedIndex = listboxTemplates.Items.Count - 1;
        UpdateEnableState();
      }
    }

    /// <summary>
    /// Reloads the selected user template from disk; a null result skips editing. On a rename, the
    /// list entry is replaced and the old file is deleted before the file is saved under the new
    /// name; an unchanged name just overwrites the file.
    /// </summary>
    private void btnEditTemplate_Click(object sender, EventArgs e)
    {
      SurpacTemplate template = SurpacTemplate.CreateFromFile(GetTemplateFullFilename(listboxTemplates.Text));

      string oldName = template?.Name;
      if ((template != null) && (frmEditSurpacTemplate.ExecuteEdit(this, _TemplatePath, template)))
      {
        if (template.Name != oldName)
        {
          listboxTemplates.Items[listboxTemplates.SelectedIndex] = template.Name;
          File.Delete(GetTemplateFullFilename(oldName));
        }
        template.SaveToFile(GetTemplateFullFilename(template.Name));
        UpdateEnableState();
      }
    }

    /// <summary>
    /// After a Yes confirmation, deletes the selected template's file and then removes its list
    /// entry.
    /// </summary>
    private void btnDeleteTemplate_Click(object sender, EventArgs e)
    {
      if (DevExpress.XtraEditors.XtraMessageBox.Show(strResources.stConfirmDeleteFile, strResources.stConfirmation, MessageBoxButtons.YesNo) == DialogResult.Yes)
      {
        File.Delete(GetTemplateFullFilename((string)listboxTemplates.SelectedItem));
        listboxTemplates.Items.RemoveAt(listboxTemplates.SelectedIndex);
        UpdateEnableState();
      }
    }

    /// <summary>
    /// Copies the selected template, taken from the built-in list or loaded from its file, and
    /// saves it under a new numbered name.
    /// </summary>
    private void btnDuplicateTemplate_Click(object sender, EventArgs e)
    {
      SurpacTemplate template = listboxTemplates.SelectedIndex < _SystemTemplates.Count
          ? _SystemTemplates[listboxTemplates.SelectedIndex]
          : SurpacTemplate.CreateFromFile(GetTemplateFullFilename(listboxTemplates.Text));

      // get a unique template name
      int index = 0;
      string newFile = "";
      // Tries names ending in two digits from 00 up to 99 and stops at the first free file; if 00
      // and 01 exist, the copy gets 02.
      do
      {
        newFile = GetTemplateFullFilename(strResources.stSurpacNewTemplate + index.ToString("D2"));
        if (!File.Exists(newFile))
        {
          break;
        }
        index++;
      } while (index < 100);

      // The copy is renamed to match its file, saved, appended and selected.
      template.Name = Path.GetFileNameWithoutExtension(newFile);
      template.SaveToFile(newFile);
      listboxTemplates.Items.Add(template.Name);
      listboxTemplates.SelectedIndex = listboxTemplates.Items.Count - 1;
      UpdateEnableState();
    }

    /// <summary>
    /// A new selection changes which of Edit, Delete and Duplicate apply.
    /// </summary>
    private void listboxTemplates_SelectedIndexChanged(object sender, EventArgs e)
    {
      UpdateEnableState();
    }
  }

  /// <summary>
  /// Temporary class Internal use only to represent the generic hole before adding
  /// </summary>
  internal class ImportSurpacHole : BaseEntity
  {
    /// <summary>
    /// Public fields that the five-argument constructor fills; the parameterless constructor leaves
    /// them at their defaults.
    /// </summary>
    public T3DVector _Coords;
    public T3DVector _Toe;
    public double _Diameter;
    public string _RingID;
    public string _HoleID;

    public ImportSurpacHole()
    {

    }

    public ImportSurpacHole(string ringId, string holeId, T3DVector coords, T3DVector toe, double diameter)
    {
      _RingID = ringId;
      _HoleID = holeId;
      _Coords = coords;
      _Toe = toe;
      _Diameter = diameter;
    }
  }
}
