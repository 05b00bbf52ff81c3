/*
 * Lets the user lay out a text export of the project: a header block in memoHeader built from
 * listboxHeader entries, an ordered field list in listboxFields filled from the treeviewFields
 * tree, and a delimiter. Drag-and-drop and double-click share one insertion path:
 * fieldDropPosition records the target, addFieldNode expands a tree node, and addFieldItem inserts
 * fields and drops any that SPTextExporter.excludeFields lists for them. The hasEntered flags
 * record whether each control's gray starting content has been cleared, and
 * enterHeader/enterFields must run before the controls are read or filled. getFormat packs the
 * layout into an SPTextExporterFormat for template saving, preview and export; template loading
 * reverses it through showFormat.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using SHOTPlus.Services;
using QuateLio;
using Galmevo.SPUground.Properties;
using Calnoza.WinForms;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;

namespace Galmevo.SPUground.Exports.Text
{
  /// <summary>
  /// Summary description for frmTextExportDialog.
  /// </summary>
  public class frmTextExportDialog : XtraForm, IFormTranslationCheck
  {
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private DevExpress.XtraEditors.SimpleButton btnExport;
    private DevExpress.XtraEditors.SimpleButton btnPreview;
    private DevExpress.XtraEditors.GroupControl groupControl2;
    private DevExpress.XtraEditors.GroupControl groupControl3;
    private DevExpress.XtraEditors.SimpleButton btnLoadTemplate;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.ListBoxControl listboxHeader;

    /// <summary>
    /// True once enterHeader has cleared the memo's gray starting text; Load resets it to false.
    /// </summary>
    bool hasEnteredHeader;
    /// <summary>
    /// Same as hasEnteredHeader but for listboxFields; it also decides whether the instruction
    /// label is visible.
    /// </summary>
    bool hasEnteredFields;
    /// <summary>
    /// Only the values are used: they fill listboxHeader and are the only strings accepted into the
    /// header memo.
    /// </summary>
    System.Collections.Hashtable headerMap;
    private SPTextExporterFieldConverter _FieldConverter = new SPTextExporterFieldConverter();
    private DevExpress.XtraEditors.ComboBoxEdit cbDelimiter;
    /// <summary>
    /// Index in listboxFields where the next field goes. Drag-over, drop or double-click set it,
    /// and addFieldNode moves it forward as group children are inserted. A negative or out-of-range
    /// value makes addFieldItem append.
    /// </summary>
    private int fieldDropPosition;
    private DevExpress.XtraEditors.ListBoxControl listboxFields;
    private DevExpress.XtraEditors.MemoEdit memoHeader;
    private DevExpress.XtraEditors.SimpleButton btnSave;
    private DevExpress.XtraEditors.CheckEdit checkSelectedOnly;
    /// <summary>
    /// Effect given to drags entering listboxFields. It is None until a drag first starts in the
    /// tree and stays Copy after that.
    /// </summary>
    private DragDropEffects dragState;
    private DevExpress.XtraTreeList.TreeList treeviewFields;
    private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
    private DevExpress.XtraEditors.CheckButton chkInitiationGroup;
    private DevExpress.XtraEditors.CheckButton chkActualLoadGroup;
    private DevExpress.XtraEditors.CheckButton chkDesignLoadGroup;
    private DevExpress.XtraEditors.CheckButton chkMeasureGroup;
    private DevExpress.XtraEditors.CheckButton chkDesignGroup;
    private LabelControl labelFieldListInstructions;
    private DevExpress.XtraEditors.CheckEdit checkIncludeHeadings;

    /// <summary>
    /// True when the current culture's currency decimal separator is a comma; set in Load and read
    /// by EuroFormat.
    /// </summary>
    bool _EuroFormat;


    /// <summary>
    /// Shows the dialog modally for the given blast and returns true only when it closes with OK,
    /// which the Export button's DialogResult gives unless btnExport_Click resets it.
    /// </summary>
    public static bool Execute(IWin32Window owner, Galmevo.SPUground.Classes.SPUGBlast blast)
    {
      using (frmTextExportDialog dialog = new frmTextExportDialog())
      {
        dialog._Project = blast;
        if (dialog.ShowDialog(owner) == DialogResult.OK)
          return true;
        return false;
      }
    }


    private Galmevo.SPUground.Classes.SPUGBlast _Project;
    private UserInterfacePrefsMgr _UIPrefs;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public frmTextExportDialog()
    {
      _UIPrefs = new UserInterfacePrefsMgr(this);

      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void frmTextExportDialog_Load(object sender, System.EventArgs e)
    {
      // Size and the headings checkbox are restored here and written back by _UIPrefs.Save in
      // FormClosing.
      _UIPrefs.RememberForm(UIPrefsFormResize.Size);
      _UIPrefs.RememberProperty(checkIncludeHeadings, "Checked");

      hasEnteredHeader = false;
      hasEnteredFields = false;

      headerMap = SPTextExporter.headerMap();

      // Hashtable enumeration order decides the order of the header list.
      foreach (string head in headerMap.Values)
        listboxHeader.Items.Add(head);

      // The designer starts with chkDesignGroup checked, so the first tree uses that group.
      BuildAvailableFields();

      _EuroFormat = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator.Equals(",");
    }

    private void frmTextExportDialog_Shown(object sender, EventArgs e)
    {
      AnalyticsService.Instance.TrackFormView(this);
      UpdateEnableState();
    }

    private void frmTextExportDialog_FormClosing(object sender, FormClosingEventArgs e)
    {
      _UIPrefs.Save();
    }

    string GetDelimiter()
    {
      // A SelectedIndex of -1 (nothing chosen) or any index past 2 falls back to a comma.
      switch (cbDelimiter.SelectedIndex)
      {
        case 0:
          return ",";
        case 1:
          return "\t";
        case 2:
          return "|";
        default:
          return ",";
      }
    }

    void SetDelimiter(string value)
    {
      // Any other string leaves the current selection unchanged.
      if (value == ",")
        cbDelimiter.SelectedIndex = 0;
      else if (value == "\t")
        cbDelimiter.SelectedIndex = 1;
      else if (value == "|")
        cbDelimiter.SelectedIndex = 2;
    }

    void enterHeader()
    {
      // Only the first call clears the text, so later calls keep anything typed or loaded.
      if (!hasEnteredHeader)
      {
        memoHeader.Text = "";
        memoHeader.ForeColor = Color.Black;
        hasEnteredHeader = true;
      }
      UpdateEnableState();
    }

    void enterFields()
    {
      if (!hasEnteredFields)
      {
        listboxFields.Items.Clear();
        listboxFields.ForeColor = Color.Black;
        hasEnteredFields = true;
      }
      UpdateEnableState();
    }

    private void memoHeader_MouseDoubleClick(object sender, MouseEventArgs e)
    {
    }

    private void memoHeader_MouseDown(object sender, MouseEventArgs e)
    {
      // On the second press of a left double-click, the memo's current selection is deleted.
      if (e.Button == MouseButtons.Left && e.Clicks == 2)
      {
        TextEdit textEdit = sender as TextEdit;
        textEdit.SelectedText = "";
      }
    }

    private void memoEdit1_DragDrop(object sender, DragEventArgs e)
    {
      // Text not found among headerMap's values is ignored. No enterHeader call is needed here
      // because memoHeader_DragEnter has already made it.
      string head = e.Data.GetData("System.String", true).ToString();
      if (headerMap.ContainsValue(head))
        memoHeader.SelectedText = head + System.Environment.NewLine;
    }

    private void listboxHeader_MouseDown(object sender, MouseEventArgs e)
    {
      // Only single clicks start a drag, so the second press of a double-click reaches
      // listboxHeader_MouseDoubleClick.
      if (e.Button == MouseButtons.Left && e.Clicks == 1)
      {
        int index = this.listboxHeader.IndexFromPoint(e.Location);
        if (index >= 0)
        {
          this.listboxHeader.SelectedIndex = index;
          this.listboxHeader.DoDragDrop(listboxHeader.Items[index].ToString(), DragDropEffects.Copy);
        }
      }
    }

    private void listboxHeader_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      int index = this.listboxHeader.IndexFromPoint(e.Location);
      if (index >= 0)
      {
        enterHeader();
        this.listboxHeader.SelectedIndex = index;
        // The entry goes in at the caret, replacing any selection, and is followed by a newline so
        // each entry sits on its own line.
        if (headerMap.ContainsValue((string)this.listboxHeader.SelectedItem))
          memoHeader.SelectedText = (string)this.listboxHeader.SelectedItem + System.Environment.NewLine;
      }
    }

    private void memoHeader_DragEnter(object sender, DragEventArgs e)
    {
      enterHeader();
      // Only text payloads get the Copy effect; nothing sets an effect for other data.
      if (e.Data.GetDataPresent(DataFormats.Text))
        e.Effect = DragDropEffects.Copy;
    }

    private void memoHeader_DragOver(object sender, DragEventArgs e)
    {

    }
    
    private void memoHeader_Enter(object sender, System.EventArgs e)
    {
      enterHeader();
    }

    private void listboxFields_Enter(object sender, System.EventArgs e)
    {
      enterFields();
    }

    private void treeviewFields_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left && e.Clicks == 1)
      {
        TreeListHitInfo hi = treeviewFields.CalcHitInfo(e.Location);
        if (hi.Node != null)
        {
          hi.Node.Selected = true;
          // Lets listboxFields_DragEnter accept this drag.
          dragState = DragDropEffects.Copy;
          // The payload is the node's display text. On drop, addFieldNode finds the node again by
          // this text.
          treeviewFields.DoDragDrop((string)hi.Node.GetDisplayText(0), DragDropEffects.Copy);
        }
      }
    }

    private void treeviewFields_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      TreeListHitInfo hi = treeviewFields.CalcHitInfo(e.Location);
      if (hi.Node != null)
      {
        hi.Node.Selected = true;
        enterFields();
        // Inserts after the selected field, or appends when none is selected. For example, with
        // three items and item 1 selected the position is 2; with none selected it is 3.
        if (listboxFields.SelectedIndex == -1)
          fieldDropPosition = listboxFields.ItemCount;
        else
          fieldDropPosition = listboxFields.SelectedIndex + 1;
        addFieldNode((string)hi.Node[0]);
      }
    }

    private void listboxFields_DragDrop(object sender, DragEventArgs e)
    {
      string src = e.Data.GetData("System.String", true).ToString();

      // Screen coordinates are converted to client space. A point outside every item gives an
      // index that addFieldItem treats as append.
      fieldDropPosition = listboxFields.IndexFromPoint(listboxFields.PointToClient(new Point(e.X, e.Y)));

      addFieldNode(src);
    }

    /// <summary>
    /// Finds the tree node whose column text equals src; if none matches, nothing changes. A group
    /// node inserts each child in order and moves fieldDropPosition past each one; a leaf inserts
    /// itself without moving it, so the leaf case then selects the inserted item and the group case
    /// selects the slot after the last child.
    /// </summary>
    private void addFieldNode(string src)
    {
      TreeListOperationFindNodeByText op = new TreeListOperationFindNodeByText(this.treeListColumn1, src);
      treeviewFields.NodesIterator.DoOperation(op);
      if (op.Node != null)
      {
        if (op.Node.Nodes.Count > 0)
        {
          foreach (TreeListNode node in op.Node.Nodes)
            fieldDropPosition = addFieldItem(fieldDropPosition, (string)node[0]);
        }
        else
        {
          addFieldItem(fieldDropPosition, src);
        }
        listboxFields.SelectedIndex = fieldDropPosition;
      }
    }

    /// <summary>
    /// Inserts src at pos when 0 &lt;= pos &lt; count and otherwise appends, then returns the index
    /// just after the new item. For each field type that excludeFields names for src, the first
    /// list entry with that display text is removed, and pos moves back if the removed entry came
    /// before it. Example: [A,B,C], insert X at 1 gives [A,X,B,C] with pos 2; if X excludes A, the
    /// list becomes [X,B,C] and 1 is returned.
    /// </summary>
    private int addFieldItem(int pos, string src)
    {
      if (pos >= 0 && pos < listboxFields.Items.Count)
      {
        this.listboxFields.Items.Insert(pos, src);
        pos += 1;
      }
      else
      {
        pos = this.listboxFields.Items.Add(src) + 1;
      }

      foreach (SPTextExporterFieldType candidate in SPTextExporter.excludeFields(_FieldConverter.ToField(src)))
      {
        string cand = _FieldConverter.Display(candidate);
        int remIndex = -1;
        for (int ii = 0; ii < listboxFields.Items.Count; ii++)
        {
          if ((string)listboxFields.Items[ii] == cand)
          {
            remIndex = ii;
            break;
          }
        }
        if (remIndex != -1)
        {
          this.listboxFields.Items.RemoveAt(remIndex);
          if (remIndex < pos)
            pos -= 1;
        }
      }
      return pos;
    }

    private void listboxFields_DragEnter(object sender, DragEventArgs e)
    {
      enterFields();

      // Uses the effect that treeviewFields_MouseDown stored.
      e.Effect = dragState;
    }

    private void listboxFields_DragOver(object sender, DragEventArgs e)
    {
      // Tracks the drop target while dragging and highlights it.
      fieldDropPosition = listboxFields.IndexFromPoint(listboxFields.PointToClient(new Point(e.X, e.Y)));
      listboxFields.SelectedIndex = fieldDropPosition;
    }

    private void listboxFields_MouseDown(object sender, MouseEventArgs e)
    {
    }

    /// <summary>
    /// The removed field is not put back into the tree until BuildAvailableFields runs again.
    /// </summary>
    private void listboxFields_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      int index = this.listboxFields.IndexFromPoint(e.Location);
      if (index > -1)
      {
        this.listboxFields.Items.RemoveAt(index);
      }
    }

    private void listboxFields_KeyUp(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
      {
        // Delete or Backspace removes the selected entry, and the key is marked as handled.
        if (this.listboxFields.SelectedIndex != -1)
        {
          this.listboxFields.Items.Remove(this.listboxFields.SelectedItem);
          e.Handled = true;
        }
      }
    }


    private void btnLoadTemplate_Click(object sender, System.EventArgs e)
    {


      OpenFileDialog openFileDialog1 = new OpenFileDialog();

      // This folder key is shared with btnSave_Click. When it is empty, the Templates
      // application-data subfolder is used.
      openFileDialog1.InitialDirectory = AppUtils.UserData.asString("TextExport/LastTemplateFolder", "");
      if (openFileDialog1.InitialDirectory == "")
        openFileDialog1.InitialDirectory = AppUtils.GetAppDataSubfolder("Templates");

      openFileDialog1.DefaultExt = "spx";
      openFileDialog1.Filter = Utilities.BuildFilterAllFiles(Galmevo.SPUground.Properties.strResources.stFilterTemplateFiles, "*.spx");

      if (openFileDialog1.ShowDialog() == DialogResult.OK)
      {
        // The string comparison is ordinal and case-sensitive, so only a lowercase ".spx" is
        // accepted.
        if (Path.GetExtension(openFileDialog1.FileName) != ".spx")
        {
          MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stFileIsNotType, "spx"));
          return;
        }
        Stream fs;
        if ((fs = openFileDialog1.OpenFile()) != null)
        {
          try
          {
            // The finally block closes the stream even if loading throws. In that case the folder
            // below is not stored.
            showFormat(SPTextExporterFormat.Load(fs));
          }
          finally
          {
            fs.Close();
          }
        }

        AppUtils.UserData.SetValue("TextExport/LastTemplateFolder", Path.GetDirectoryName(openFileDialog1.FileName));
      }
    }

    private void showFormat(SPTextExporterFormat format)
    {
      // Setting the entered flags before filling stops a later Enter event from clearing the
      // loaded header or fields.
      enterHeader();
      memoHeader.Text = CultureHeader(format.header);

      enterFields();
      listboxFields.Items.Clear();
      for (int ii = 0; ii < format.fields.Length; ii += 1)
      {
        listboxFields.Items.Add(format.DisplayField(ii));
      }

      SetDelimiter(format.delimiter);
    }

    /// <summary>
    /// Quotes all fields only when a comma-decimal culture meets a comma delimiter, meaning index 0
    /// or -1 (the latter also maps to a comma). For example, a comma culture with Tab gives None.
    /// </summary>
    SPTextExporterEuroFormat EuroFormat()
    {
      if (_EuroFormat && cbDelimiter.SelectedIndex <= 0)
        return SPTextExporterEuroFormat.QuoteAllFields;
      return SPTextExporterEuroFormat.None;
    }

    private SPTextExporterFormat getFormat()
    {
      // If the user never touched the controls, their starting content is cleared here, so it
      // never ends up in the format.
      enterHeader();
      enterFields();

      // Non-string items are skipped, and each display name is turned back into a field type.
      var fields = listboxFields.Items.OfType<string>().Select(x => _FieldConverter.ToField(x)).ToArray();

      return new SPTextExporterFormat(NeutralHeader(), fields, GetDelimiter(), EuroFormat());
    }

    private string NeutralHeader()
    {
      // Swaps the localized bracket tokens for fixed ones, so template files hold the same tokens
      // whatever the UI language. CultureHeader does the reverse on load.
      return memoHeader.Text
        .Replace("[" + strResources.stExportTitle + "]", "[Title]")
        .Replace("[" + strResources.stExportDescription + "]", "[Description]")
        .Replace("[" + strResources.stExportAuthor + "]", "[Author]")
        .Replace("[" + strResources.stExportDate + "]", "[Date]");
    }

    private string CultureHeader(string s)
    {
      return s
        .Replace("[Title]", "[" + strResources.stExportTitle + "]")
        .Replace("[Description]", "[" + strResources.stExportDescription + "]")
        .Replace("[Author]", "[" + strResources.stExportAuthor + "]")
        .Replace("[Date]", "[" + strResources.stExportDate + "]");
    }

    private void btnSave_Click(object sender, System.EventArgs e)
    {
      SaveFileDialog saveFileDialog1 = new SaveFileDialog();

      saveFileDialog1.DefaultExt = "spx";
      saveFileDialog1.Filter = Utilities.BuildFilterAllFiles(Galmevo.SPUground.Properties.strResources.stFilterTemplateFiles, "*.spx");

      saveFileDialog1.InitialDirectory = AppUtils.UserData.asString("TextExport/LastTemplateFolder", "");
      if (saveFileDialog1.InitialDirectory == "")
        saveFileDialog1.InitialDirectory = AppUtils.GetAppDataSubfolder("Templates");
      if (saveFileDialog1.ShowDialog() == DialogResult.OK)
      {
        Stream fs;
        if ((fs = saveFileDialog1.OpenFile()) != null)
        {
          try
          {
            // getFormat runs inside the try block, so the stream is closed even if building or
            // saving the format throws.
            SPTextExporterFormat format = getFormat();
            format.Save(fs);
          }
          finally
          {
            fs.Close();
          }
        }
        AppUtils.UserData.SetValue("TextExport/LastTemplateFolder", Path.GetDirectoryName(saveFileDialog1.FileName));
      }
    }

    private void btnExport_Click(object sender, System.EventArgs e)
    {
      using (SaveFileDialog saveFileDialog1 = new SaveFileDialog())
      {
        // With no project, the dialog's default starting folder is used.
        if (_Project != null)
          saveFileDialog1.InitialDirectory = _Project.DataFileMgr.Filename;
        
        saveFileDialog1.Filter = Utilities.BuildFilterAllFiles(Galmevo.SPUground.Properties.strResources.stFilterTextFiles, "*.txt", "*.csv");

        if (saveFileDialog1.ShowDialog() == DialogResult.OK)
        {
          try
          {
            var exporter = new SPTextExporter(_Project);
            // The second argument is the negation of the "selected only" box; the third says
            // whether headings are included.
            string content = exporter.Save(getFormat(), !checkSelectedOnly.Checked, checkIncludeHeadings.Checked);

            // Overwrites any existing file.
            File.WriteAllText(saveFileDialog1.FileName, content);
          }
          catch (IOException x)
          {
            XtraMessageBox.Show(x.Message);
            this.DialogResult = DialogResult.None;
          }
        }
        else
          this.DialogResult = DialogResult.None;
      }
    }

    private void btnPreview_Click(object sender, System.EventArgs e)
    {
      var exporter = new SPTextExporter(_Project);
      // Builds exactly the text that Export would write and shows it without saving.
      string content = exporter.Save(getFormat(), !checkSelectedOnly.Checked, checkIncludeHeadings.Checked);

      using (frmMemoOutput dialog = new frmMemoOutput ())
      {
        dialog.Content = content;
        dialog.ShowDialog();
      }
    }

    private void UpdateEnableState()
    {
      // The instruction label is the only control whose state is tracked; it hides once the field
      // list has been entered.
      labelFieldListInstructions.Visible = !hasEnteredFields;
    }

    private void cbDelimiter_EditValueChanged(object sender, EventArgs e)
    {
      UpdateEnableState();
    }

    #region IFormTranslationCheck Members

    /// <summary>
    /// Reports one translation view; ShowTranslationView shows the form non-modally for any view
    /// number.
    /// </summary>
    public int GetNumTranslationViews()
    {
      return 1;
    }

    public void ShowTranslationView(int view)
    {
      Show();
    }

    #endregion

    /// <summary>
    /// All group CheckButtons share GroupIndex 100, so a switch unchecks one button and checks
    /// another, and this handler may run for both.
    /// </summary>
    private void FieldGroupChanged(object sender, EventArgs e)
    {
      BuildAvailableFields();
      UpdateEnableState();
    }

    private void BuildAvailableFields()
    {
      // The first checked button in this fixed order picks the group number. If none is checked, 0
      // is passed.
      int groupMap = 0;

      if (chkActualLoadGroup.Checked)
        groupMap = 4;
      else if (chkDesignGroup.Checked)
        groupMap = 1;
      else if (chkMeasureGroup.Checked)
        groupMap = 2;
      else if (chkDesignLoadGroup.Checked)
        groupMap = 3;
      else if (chkInitiationGroup.Checked)
        groupMap = 5;

      treeviewFields.BeginUpdate();
      treeviewFields.ClearNodes();

      foreach (SPTextExporterFieldType candidate in SPTextExporter.AvailableFields(groupMap))
      {
        string middle = _FieldConverter.Display(candidate);
        // Fields already in listboxFields are left out of the tree; each shown field gets its
        // fieldList entries as children.
        if (!FieldSelected(middle))
        {
          TreeListNode middleNode = this.treeviewFields.Nodes.Add(new object[] { middle, middle });
          SPTextExporterFieldType[] rel = SPTextExporter.fieldList(candidate);
          foreach (SPTextExporterFieldType leaf in rel)
          {
            string leafSC = _FieldConverter.Display(leaf);
            middleNode.Nodes.Add(new object[] { leafSC, leafSC });
          }
        }
      }

      // Expanding inside BeginUpdate/EndUpdate repaints the tree only once.
      treeviewFields.ExpandAll();
      treeviewFields.EndUpdate();
    }

    private bool FieldSelected(string candidate)
    {
      // Exact, case-sensitive match on display text.
      return listboxFields.Items.Cast<string>().Any(x => x == candidate);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTextExportDialog));
      this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
      this.btnExport = new DevExpress.XtraEditors.SimpleButton();
      this.btnPreview = new DevExpress.XtraEditors.SimpleButton();
      this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
      this.memoHeader = new DevExpress.XtraEditors.MemoEdit();
      this.listboxHeader = new DevExpress.XtraEditors.ListBoxControl();
      this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
      this.checkIncludeHeadings = new DevExpress.XtraEditors.CheckEdit();
      this.labelFieldListInstructions = new DevExpress.XtraEditors.LabelControl();
      this.chkInitiationGroup = new DevExpress.XtraEditors.CheckButton();
      this.chkActualLoadGroup = new DevExpress.XtraEditors.CheckButton();
      this.chkDesignLoadGroup = new DevExpress.XtraEditors.CheckButton();
      this.chkMeasureGroup = new DevExpress.XtraEditors.CheckButton();
      this.chkDesignGroup = new DevExpress.XtraEditors.CheckButton();
      this.treeviewFields = new DevExpress.XtraTreeList.TreeList();
      this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.checkSelectedOnly = new DevExpress.XtraEditors.CheckEdit();
      this.listboxFields = new DevExpress.XtraEditors.ListBoxControl();
      this.cbDelimiter = new DevExpress.XtraEditors.ComboBoxEdit();
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.btnLoadTemplate = new DevExpress.XtraEditors.SimpleButton();
      this.btnSave = new DevExpress.XtraEditors.SimpleButton();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
      this.groupControl2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.memoHeader.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.listboxHeader)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
      this.groupControl3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.checkIncludeHeadings.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.treeviewFields)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkSelectedOnly.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.listboxFields)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbDelimiter.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Name = "btnCancel";
      // 
      // btnExport
      // 
      resources.ApplyResources(this.btnExport, "btnExport");
      this.btnExport.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnExport.Name = "btnExport";
      this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
      // 
      // btnPreview
      // 
      resources.ApplyResources(this.btnPreview, "btnPreview");
      this.btnPreview.Name = "btnPreview";
      this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
      // 
      // groupControl2
      // 
      resources.ApplyResources(this.groupControl2, "groupControl2");
      this.groupControl2.Controls.Add(this.memoHeader);
      this.groupControl2.Controls.Add(this.listboxHeader);
      this.groupControl2.Name = "groupControl2";
      // 
      // memoHeader
      // 
      this.memoHeader.AllowDrop = true;
      resources.ApplyResources(this.memoHeader, "memoHeader");
      this.memoHeader.Name = "memoHeader";
      this.memoHeader.Properties.Appearance.ForeColor = System.Drawing.Color.Gray;
      this.memoHeader.Properties.Appearance.Options.UseForeColor = true;
      this.memoHeader.DragDrop += new System.Windows.Forms.DragEventHandler(this.memoEdit1_DragDrop);
      this.memoHeader.DragEnter += new System.Windows.Forms.DragEventHandler(this.memoHeader_DragEnter);
      this.memoHeader.DragOver += new System.Windows.Forms.DragEventHandler(this.memoHeader_DragOver);
      this.memoHeader.Enter += new System.EventHandler(this.memoHeader_Enter);
      this.memoHeader.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.memoHeader_MouseDoubleClick);
      this.memoHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.memoHeader_MouseDown);
      // 
      // listboxHeader
      // 
      this.listboxHeader.AllowDrop = true;
      resources.ApplyResources(this.listboxHeader, "listboxHeader");
      this.listboxHeader.Name = "listboxHeader";
      this.listboxHeader.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listboxHeader_MouseDoubleClick);
      this.listboxHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listboxHeader_MouseDown);
      // 
      // groupControl3
      // 
      resources.ApplyResources(this.groupControl3, "groupControl3");
      this.groupControl3.Controls.Add(this.checkIncludeHeadings);
      this.groupControl3.Controls.Add(this.labelFieldListInstructions);
      this.groupControl3.Controls.Add(this.chkInitiationGroup);
      this.groupControl3.Controls.Add(this.chkActualLoadGroup);
      this.groupControl3.Controls.Add(this.chkDesignLoadGroup);
      this.groupControl3.Controls.Add(this.chkMeasureGroup);
      this.groupControl3.Controls.Add(this.chkDesignGroup);
      this.groupControl3.Controls.Add(this.treeviewFields);
      this.groupControl3.Controls.Add(this.checkSelectedOnly);
      this.groupControl3.Controls.Add(this.listboxFields);
      this.groupControl3.Controls.Add(this.cbDelimiter);
      this.groupControl3.Controls.Add(this.labelControl1);
      this.groupControl3.Name = "groupControl3";
      // 
      // checkIncludeHeadings
      // 
      resources.ApplyResources(this.checkIncludeHeadings, "checkIncludeHeadings");
      this.checkIncludeHeadings.Name = "checkIncludeHeadings";
      this.checkIncludeHeadings.Properties.Caption = resources.GetString("checkIncludeHeadings.Properties.Caption");
      // 
      // labelFieldListInstructions
      // 
      resources.ApplyResources(this.labelFieldListInstructions, "labelFieldListInstructions");
      this.labelFieldListInstructions.Name = "labelFieldListInstructions";
      // 
      // chkInitiationGroup
      // 
      resources.ApplyResources(this.chkInitiationGroup, "chkInitiationGroup");
      this.chkInitiationGroup.GroupIndex = 100;
      this.chkInitiationGroup.Name = "chkInitiationGroup";
      this.chkInitiationGroup.TabStop = false;
      this.chkInitiationGroup.CheckedChanged += new System.EventHandler(this.FieldGroupChanged);
      // 
      // chkActualLoadGroup
      // 
      resources.ApplyResources(this.chkActualLoadGroup, "chkActualLoadGroup");
      this.chkActualLoadGroup.GroupIndex = 100;
      this.chkActualLoadGroup.Name = "chkActualLoadGroup";
      this.chkActualLoadGroup.TabStop = false;
      this.chkActualLoadGroup.CheckedChanged += new System.EventHandler(this.FieldGroupChanged);
      // 
      // chkDesignLoadGroup
      // 
      resources.ApplyResources(this.chkDesignLoadGroup, "chkDesignLoadGroup");
      this.chkDesignLoadGroup.GroupIndex = 100;
      this.chkDesignLoadGroup.Name = "chkDesignLoadGroup";
      this.chkDesignLoadGroup.TabStop = false;
      this.chkDesignLoadGroup.CheckedChanged += new System.EventHandler(this.FieldGroupChanged);
      // 
      // chkMeasureGroup
      // 
      resources.ApplyResources(this.chkMeasureGroup, "chkMeasureGroup");
      this.chkMeasureGroup.GroupIndex = 100;
      this.chkMeasureGroup.Name = "chkMeasureGroup";
      this.chkMeasureGroup.TabStop = false;
      this.chkMeasureGroup.CheckedChanged += new System.EventHandler(this.FieldGroupChanged);
      // 
      // chkDesignGroup
      // 
      resources.ApplyResources(this.chkDesignGroup, "chkDesignGroup");
      this.chkDesignGroup.Checked = true;
      this.chkDesignGroup.GroupIndex = 100;
      this.chkDesignGroup.Name = "chkDesignGroup";
      this.chkDesignGroup.CheckedChanged += new System.EventHandler(this.FieldGroupChanged);
      // 
      // treeviewFields
      // 
      resources.ApplyResources(this.treeviewFields, "treeviewFields");
      this.treeviewFields.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1});
      this.treeviewFields.Name = "treeviewFields";
      this.treeviewFields.OptionsBehavior.AllowExpandOnDblClick = false;
      this.treeviewFields.OptionsBehavior.Editable = false;
      this.treeviewFields.OptionsBehavior.EditorShowMode = DevExpress.XtraTreeList.TreeListEditorShowMode.MouseDownFocused;
      this.treeviewFields.OptionsBehavior.ResizeNodes = false;
      this.treeviewFields.OptionsCustomization.AllowQuickHideColumns = false;
      this.treeviewFields.OptionsFilter.AllowColumnMRUFilterList = false;
      this.treeviewFields.OptionsFilter.AllowFilterEditor = false;
      this.treeviewFields.OptionsFilter.AllowMRUFilterList = false;
      this.treeviewFields.OptionsLayout.AddNewColumns = false;
      this.treeviewFields.OptionsMenu.EnableColumnMenu = false;
      this.treeviewFields.OptionsMenu.EnableFooterMenu = false;
      this.treeviewFields.OptionsMenu.ShowAutoFilterRowItem = false;
      this.treeviewFields.OptionsView.ShowColumns = false;
      this.treeviewFields.OptionsView.ShowIndicator = false;
      this.treeviewFields.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.treeviewFields_MouseDoubleClick);
      this.treeviewFields.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeviewFields_MouseDown);
      // 
      // treeListColumn1
      // 
      resources.ApplyResources(this.treeListColumn1, "treeListColumn1");
      this.treeListColumn1.FieldName = "treeListColumn1";
      this.treeListColumn1.Name = "treeListColumn1";
      // 
      // checkSelectedOnly
      // 
      resources.ApplyResources(this.checkSelectedOnly, "checkSelectedOnly");
      this.checkSelectedOnly.Name = "checkSelectedOnly";
      this.checkSelectedOnly.Properties.Caption = resources.GetString("checkSelectedOnly.Properties.Caption");
      // 
      // listboxFields
      // 
      this.listboxFields.AllowDrop = true;
      resources.ApplyResources(this.listboxFields, "listboxFields");
      this.listboxFields.Appearance.ForeColor = System.Drawing.Color.Gray;
      this.listboxFields.Appearance.Options.UseForeColor = true;
      this.listboxFields.Name = "listboxFields";
      this.listboxFields.DragDrop += new System.Windows.Forms.DragEventHandler(this.listboxFields_DragDrop);
      this.listboxFields.DragEnter += new System.Windows.Forms.DragEventHandler(this.listboxFields_DragEnter);
      this.listboxFields.DragOver += new System.Windows.Forms.DragEventHandler(this.listboxFields_DragOver);
      this.listboxFields.Enter += new System.EventHandler(this.listboxFields_Enter);
      this.listboxFields.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listboxFields_KeyUp);
      this.listboxFields.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listboxFields_MouseDoubleClick);
      this.listboxFields.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listboxFields_MouseDown);
      // 
      // cbDelimiter
      // 
      resources.ApplyResources(this.cbDelimiter, "cbDelimiter");
      this.cbDelimiter.Name = "cbDelimiter";
      this.cbDelimiter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbDelimiter.Properties.Buttons"))))});
      this.cbDelimiter.Properties.Items.AddRange(new object[] {
            resources.GetString("cbDelimiter.Properties.Items"),
            resources.GetString("cbDelimiter.Properties.Items1"),
            resources.GetString("cbDelimiter.Properties.Items2")});
      this.cbDelimiter.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.cbDelimiter.EditValueChanged += new System.EventHandler(this.cbDelimiter_EditValueChanged);
      // 
      // labelControl1
      // 
      resources.ApplyResources(this.labelControl1, "labelControl1");
      this.labelControl1.Name = "labelControl1";
      // 
      // btnLoadTemplate
      // 
      resources.ApplyResources(this.btnLoadTemplate, "btnLoadTemplate");
      this.btnLoadTemplate.Name = "btnLoadTemplate";
      this.btnLoadTemplate.Click += new System.EventHandler(this.btnLoadTemplate_Click);
      // 
      // btnSave
      // 
      resources.ApplyResources(this.btnSave, "btnSave");
      this.btnSave.Name = "btnSave";
      this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
      // 
      // frmTextExportDialog
      // 
      this.AcceptButton = this.btnExport;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.btnSave);
      this.Controls.Add(this.btnLoadTemplate);
      this.Controls.Add(this.groupControl3);
      this.Controls.Add(this.groupControl2);
      this.Controls.Add(this.btnPreview);
      this.Controls.Add(this.btnExport);
      this.Controls.Add(this.btnCancel);
      this.IconOptions.ShowIcon = false;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmTextExportDialog";
      this.ShowInTaskbar = false;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTextExportDialog_FormClosing);
      this.Load += new System.EventHandler(this.frmTextExportDialog_Load);
      this.Shown += new System.EventHandler(this.frmTextExportDialog_Shown);
      ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
      this.groupControl2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.memoHeader.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.listboxHeader)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
      this.groupControl3.ResumeLayout(false);
      this.groupControl3.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.checkIncludeHeadings.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.treeviewFields)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkSelectedOnly.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.listboxFields)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbDelimiter.Properties)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
