/*
 * Lets the user map each explosive name from an import to an explosive record ID, showing one grid
 * row per distinct name. Execute hands in the caller's name-to-ID dictionary and the import names,
 * then shows the form modally. Load builds the rows and fills in IDs already known from that
 * dictionary. Each button click assigns the combo's explosive to the focused row and writes it
 * straight back into the same dictionary. An OK close is refused while any row has no ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Calnoza.WinForms;
using static Calnoza.WinForms.AppUtils;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Galmevo.CommonDesign;
using Galmevo.RMLibrary;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Imports;

public class ExplosivesLookupDlg : XtraForm, IFormTranslationCheck {
    /// <summary>
    /// Replaced by Execute with the caller's own dictionary (import name to ID), so button clicks
    /// change the caller's data directly.
    /// </summary>
    Dictionary<string, string> _MasterLookup = new();
    string[] _importList;
    /// <summary>
    /// Import name to ImportExplosiveLookup row. Keeping it sorted fixes the row order, which the
    /// button click relies on when it calls GetByIndex with a grid data-source index.
    /// </summary>
    SortedList _Lookup = new SortedList();
    PickList _ExplosivesList;
    UserInterfacePrefsMgr _UIPrefs;
    /// <summary>
    /// Set only by ShowTranslationView, so Load and Shown skip their data work; in that path
    /// Execute never runs and _importList stays null.
    /// </summary>
    private bool _TransCheck;

    private IContainer components = null;
    private SimpleButton btnOK;
    private SimpleButton btnCancel;
    private GridControl gridControl1;
    private GridView gridView1;
    private ComboBoxEdit comboExplosive;
    private SimpleButton btnSelectExplosive;
    private GridColumn gridColumn1;
    private GridColumn gridColumn2;
    private GridColumn gridColumn3;
    private BindingSource bindingSource1;

    /// <summary>
    /// Returns true only for an OK close, and FormClosing allows that only once every row has an
    /// ID.
    /// </summary>
    public static bool Execute(IWin32Window owner, Dictionary<string, string> masterLookup, string[] importList) {
        using var dlg = new ExplosivesLookupDlg();
        dlg._MasterLookup = masterLookup;
        dlg._importList = importList;
        return dlg.ShowDialog() == DialogResult.OK;
    }

    public ExplosivesLookupDlg() {
        InitializeComponent();
        _UIPrefs = new UserInterfacePrefsMgr(this);
    }

    void frmImportCBlast_Load(object sender, EventArgs e) {
        if(_TransCheck) {
            return;
        }

        _UIPrefs.RememberForm(UIPrefsFormResize.MinSizeOnly);
        _ExplosivesList = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetExplosives, false, false);
        _ExplosivesList.FillList(comboExplosive.Properties.Items);

        // Blank names are skipped, and repeats are skipped because SortedList.Add throws on a
        // duplicate key; for example {"A", " ", "A"} gives one row.
        foreach(string s in _importList) {
            if(!string.IsNullOrWhiteSpace(s) && !_Lookup.ContainsKey(s)) {
                _Lookup.Add(s, new ImportExplosiveLookup(s, ""));
            }
        }
        comboExplosive.SelectedIndex = PickList.FindRIDinList(comboExplosive.Properties.Items, UserData.asString("ExplLookup", ""));
        // Prefills rows from the master dictionary; any name not in it keeps the empty ID and must
        // be set by hand.
        foreach(ImportExplosiveLookup imp in _Lookup.Values) {
            if(_MasterLookup.ContainsKey(imp.ImportExplosiveName)) {
                imp.ExplosiveRID = _MasterLookup[imp.ImportExplosiveName];
            }
        }
        gridControl1.DataSource = _Lookup.Values;
        UpdateEnableState();
    }

    private void frmImportCBlast_Shown(object sender, EventArgs e) {
        if(_TransCheck) {
            return;
        }
         SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);               
    }

    /// <summary>
    /// The checks run only for OK. A row with an empty ID shows the message and cancels the close,
    /// and that return also skips saving the UI prefs. The last combo choice is remembered only
    /// when OK succeeds.
    /// </summary>
    void frmImportCBlast_FormClosing(object sender, FormClosingEventArgs e) {
        if(DialogResult == DialogResult.OK) {
            foreach(ImportExplosiveLookup imp in _Lookup.Values) {
                if(imp.ExplosiveRID == "") {
                    XtraMessageBox.Show(strResources.stExplosivesLookupSetAll);
                    e.Cancel = true;
                    return;
                }
            }
            if(comboExplosive.SelectedItem != null) {
                UserData.SetValue("ExplLookup", ((PickListItem) comboExplosive.SelectedItem).XRID);
            }
        }
        _UIPrefs.Save();
    }

    /// <summary>
    /// Maps the focused grid row to its data-source index, which lines up with _Lookup's sorted
    /// order. It sets that row's ID and adds or overwrites the same name in the master dictionary.
    /// RefreshDataSource makes the grid show the change.
    /// </summary>
    void btnSelectExplosive_Click(object sender, EventArgs e) {
        ImportExplosiveLookup imp = (ImportExplosiveLookup) _Lookup.GetByIndex(gridView1.GetDataSourceRowIndex(gridView1.FocusedRowHandle));
        string rid = ((PickListItem) comboExplosive.SelectedItem).XRID;
        imp.ExplosiveRID = rid;
        if(_MasterLookup.ContainsKey(imp.ImportExplosiveName)) {
            _MasterLookup[imp.ImportExplosiveName] = rid;
        } else {
            _MasterLookup.Add(imp.ImportExplosiveName, rid);
        }
        gridControl1.RefreshDataSource();
    }

    private void UpdateEnableState() {
        // The button needs both a chosen explosive and a focused row; with no rows,
        // FocusedRowHandle is not above -1, so the button stays off.
        btnSelectExplosive.Enabled = comboExplosive.SelectedIndex != -1 && gridView1.FocusedRowHandle > -1;
    }

    private void comboExplosive_SelectedIndexChanged(object sender, EventArgs e) {
        UpdateEnableState();
    }   

    /// <summary>
    /// The grid allows multi-select, but the button acts only on the focused row.
    /// </summary>
    private void gridView1_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        UpdateEnableState();
    }

    public int GetNumTranslationViews() {
        return 1;
    }

    /// <summary>
    /// Shows the form without Execute's data; the flag makes Load and Shown return early.
    /// </summary>
    public void ShowTranslationView(int view) {
        _TransCheck = true;
        Show();
    }

    protected override void Dispose(bool disposing) {
        if(disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent() {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(ExplosivesLookupDlg));
        btnOK = new SimpleButton();
        btnCancel = new SimpleButton();
        gridControl1 = new GridControl();
        bindingSource1 = new BindingSource();
        gridView1 = new GridView();
        gridColumn1 = new GridColumn();
        gridColumn2 = new GridColumn();
        gridColumn3 = new GridColumn();
        comboExplosive = new ComboBoxEdit();
        btnSelectExplosive = new SimpleButton();
        ((ISupportInitialize) gridControl1).BeginInit();
        ((ISupportInitialize) bindingSource1).BeginInit();
        ((ISupportInitialize) gridView1).BeginInit();
        ((ISupportInitialize) comboExplosive.Properties).BeginInit();
        SuspendLayout();
        // 
        // btnOK
        // 
        resources.ApplyResources(btnOK, "btnOK");
        btnOK.DialogResult = DialogResult.OK;
        btnOK.Name = "btnOK";
        // 
        // btnCancel
        // 
        resources.ApplyResources(btnCancel, "btnCancel");
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.Name = "btnCancel";
        // 
        // gridControl1
        // 
        resources.ApplyResources(gridControl1, "gridControl1");
        gridControl1.DataSource = bindingSource1;
        gridControl1.MainView = gridView1;
        gridControl1.Name = "gridControl1";
        gridControl1.ViewCollection.AddRange(new BaseView[] { gridView1 });
        // 
        // gridView1
        // 
        gridView1.Columns.AddRange(new GridColumn[] { gridColumn1, gridColumn2, gridColumn3 });
        gridView1.GridControl = gridControl1;
        gridView1.Name = "gridView1";
        gridView1.OptionsBehavior.Editable = false;
        gridView1.OptionsCustomization.AllowColumnMoving = false;
        gridView1.OptionsCustomization.AllowColumnResizing = false;
        gridView1.OptionsCustomization.AllowFilter = false;
        gridView1.OptionsCustomization.AllowGroup = false;
        gridView1.OptionsCustomization.AllowQuickHideColumns = false;
        gridView1.OptionsSelection.MultiSelect = true;
        gridView1.OptionsView.ShowGroupPanel = false;
        gridView1.SelectionChanged += new SelectionChangedEventHandler(gridView1_SelectionChanged);
        // 
        // gridColumn1
        // 
        resources.ApplyResources(gridColumn1, "gridColumn1");
        gridColumn1.FieldName = "ImportExplosiveName";
        gridColumn1.Name = "gridColumn1";
        // 
        // gridColumn2
        // 
        resources.ApplyResources(gridColumn2, "gridColumn2");
        gridColumn2.FieldName = "ExplosiveName";
        gridColumn2.Name = "gridColumn2";
        // 
        // gridColumn3
        // 
        resources.ApplyResources(gridColumn3, "gridColumn3");
        gridColumn3.FieldName = "ExplosiveRID";
        gridColumn3.Name = "gridColumn3";
        // 
        // comboExplosive
        // 
        resources.ApplyResources(comboExplosive, "comboExplosive");
        comboExplosive.Name = "comboExplosive";
        comboExplosive.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines) resources.GetObject("comboExplosive.Properties.Buttons")) });
        comboExplosive.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
        comboExplosive.SelectedIndexChanged += new EventHandler(comboExplosive_SelectedIndexChanged);
        // 
        // btnSelectExplosive
        // 
        resources.ApplyResources(btnSelectExplosive, "btnSelectExplosive");
        btnSelectExplosive.Name = "btnSelectExplosive";
        btnSelectExplosive.Click += new EventHandler(btnSelectExplosive_Click);
        // 
        // ExplosivesLookupDlg
        // 
        AcceptButton = btnOK;
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btnCancel;
        Controls.Add(btnSelectExplosive);
        Controls.Add(comboExplosive);
        Controls.Add(gridControl1);
        Controls.Add(btnCancel);
        Controls.Add(btnOK);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "ExplosivesLookupDlg";
        ShowIcon = false;
        ShowInTaskbar = false;
        FormClosing += new FormClosingEventHandler(frmImportCBlast_FormClosing);
        Load += new EventHandler(frmImportCBlast_Load);
        Shown += new EventHandler(frmImportCBlast_Shown);
        ((ISupportInitialize) gridControl1).EndInit();
        ((ISupportInitialize) bindingSource1).EndInit();
        ((ISupportInitialize) gridView1).EndInit();
        ((ISupportInitialize) comboExplosive.Properties).EndInit();
        ResumeLayout(false);
    }
}
