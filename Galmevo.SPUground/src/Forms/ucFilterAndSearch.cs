/*
 * Lets the user choose which hole types, dummy holes and loggers are visible, and starts hole
 * searches. The owner comes in through DataOwner (via SetBlast) or Initialise, and the lists are
 * built from it on Load, on RefreshView and when notifications arrive. Check changes in the lists
 * go straight to the owner's HoleVisibilityMgr. The search buttons only post
 * NotificationFindHolesRequest messages for other observers to act on. The shared _Updating flag
 * stops the two "all" check boxes from acting on their lists while code is setting them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Classes;
using Calnoza.WinForms;
using Galmevo.CommonDesign;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Galmevo.SPUground.Forms
{
    public partial class ucFilterAndSearch : DevExpress.XtraEditors.XtraUserControl, IDataView, INotifyObserver, IucTranslationCheck
    {
        /// <summary>
        /// Null until DataOwner or Initialise sets it. The builder methods clear the lists while it
        /// is null, so the item-check handlers that use it without a test only run once it has been
        /// set.
        /// </summary>
        private IHoleVisibilityOwner _HoleOwner;
        private ToolManager _ToolManager;
        private string _UniqueId = "FILTER_SEARCH";
        /// <summary>
        /// True while code sets checkHoleTypeAll or checkLoggersAll, so their CheckedChanged
        /// handlers don't check or uncheck whole lists in response.
        /// </summary>
        private bool _Updating;

        public ucFilterAndSearch()
        {
            InitializeComponent();
        }

        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string UniqueID
        {
            get { return _UniqueId; }
            set { _UniqueId = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IEntityOwner DataOwner
        {
            // Returns null when the owner does not also implement IEntityOwner.
            get { return _HoleOwner as IEntityOwner; }
            set
            {
                // Setting the owner attaches the dummy-hole box and rebuilds both lists at once,
                // unlike Initialise.
                SetBlast(value);
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ToolManager ToolManager
        {
            get { return _ToolManager; }
            set { _ToolManager = value; }
        }

        #endregion

        #region Events

        private void ucViewCustomData_Load(object sender, EventArgs e)
        {
            // Inside the designer there is no owner or notification manager to use.
            if (DesignMode)
            { return; }
            // Registration is what routes visibility, preference and culture messages to
            // Notification.
            NotificationMgr.RegisterObserver(this);
            HideUnwantedOptions();
            // Runs before SetUpNames, so the hole type list is read from the manager after its
            // check items are set.
            _HoleOwner?.HoleVisibilityMgr.SetAllCheckItems();
            SetUpNames();
            UpdateEnableState();
        }

        #endregion         

        #region Initialisation/Setup

        /// <summary>
        /// Stores the references only. Nothing is attached or built here, so the lists appear on
        /// Load, on RefreshView or on a later notification.
        /// </summary>
        public void Initialise(SPUGBlast holeVisibilityOwner, ToolManager toolManager)
        {
            _HoleOwner = holeVisibilityOwner;
            _ToolManager = toolManager;
        }
        /// <summary>
        /// Only the search and hole type groups are changed; layoutControlGroup2 keeps its current
        /// button mode.
        /// </summary>
        public void FixExpandButtons(bool invert)
        {
            FixOneExpandButton(layoutControlGroupSearch, invert);
            FixOneExpandButton(layoutControlGroupHoleTypes, invert);
        }
        private void FixOneExpandButton(DevExpress.XtraLayout.LayoutControlGroup group, bool invert)
        {
            group.ExpandButtonMode = invert ? DevExpress.Utils.Controls.ExpandButtonMode.Inverted : DevExpress.Utils.Controls.ExpandButtonMode.Normal;
        }

        /// <summary>
        /// Called when something changes
        /// </summary>
        /// <param name="mask"></param>
        public void Update(IInvalidationSet mask)
        {
            // Only add/delete changes can alter the set of EBS leadins, so other invalidations are
            // ignored.
            if (mask.IsInvalid(SPInvalidationSet.INVLD_ADDDELETE))
            {
                RefreshLoggerList();
            }
        }

        public void RefreshView()
        {
            RefreshLoggerList();
            UpdateEnableState();
        }

        /// <summary>
        /// Set up the view to use the blast
        /// </summary>
        /// <param name="owner"></param>
        private void SetBlast(IEntityOwner owner)
        {
            if (DesignMode)
            { return; }

            // A value that does not implement IHoleVisibilityOwner leaves _HoleOwner null. The
            // lists are then cleared and the check edits below are disabled.
            _HoleOwner = owner as IHoleVisibilityOwner;
            AttachHoleVisibilityItems();
            SetUpNames();

            // Only direct children of each container are tested; nested panels are not walked.
            foreach (Control control in Controls)
            {
                if (control is CheckEdit)
                {
                    control.Enabled = _HoleOwner != null;
                }
            }
            foreach (Control control in panelHoleTypes.Controls)
            {
                if (control is CheckEdit)
                {
                    control.Enabled = _HoleOwner != null;
                }
            }
            foreach (Control control in panelFlags.Controls)
            {
                if (control is CheckEdit)
                {
                    control.Enabled = _HoleOwner != null;
                }
            }
            RefreshLoggerList();
            UpdateEnableState();
        }

        /// <summary>
        /// Links checkDummyHoles to the DummyHole visibility type in the manager. Without an owner
        /// it does nothing.
        /// </summary>
        private void AttachHoleVisibilityItems()
        {
            if (_HoleOwner == null)
            { return; }
            _HoleOwner.HoleVisibilityMgr.AttachCheckEdit(SPHoleVisibilityType.DummyHole, checkDummyHoles);
        }

        /// <summary>
        /// Hole type names come from the design data, so this runs on load, on owner change and
        /// when preferences change.
        /// </summary>
        private void SetUpNames()
        {
            PopulateHoleTypeList();
            UpdateEnableState();
        }

        private void HideUnwantedOptions()
        {
            bool adv = QuateLio.SPFeatures.AdvHoleLayout;

            // Index 4 and index 5 post FindMisfires and FindUnprogrammed in btnSearch_Click.
            radioSearchOptions.Properties.Items[4].Enabled = !QuateLio.SPFeatures.PyrotechnicsOnly;
            radioSearchOptions.Properties.Items[5].Enabled = !QuateLio.SPFeatures.PyrotechnicsOnly;
            
        }

        private void UpdateEnableState()
        {
            _Updating = true;
            try
            {
                // Hide wireless options  
                var wireless = (BlastContext.Context as SPUGBlast)?.IsWireless() ?? false;
                
                // Indexes 6 and 7 are the wireless DRX and booster ID searches in btnSearch_Click.
                radioSearchOptions.Properties.Items[6].Enabled = wireless;
                radioSearchOptions.Properties.Items[7].Enabled = wireless;
                if (!wireless)
                {
                    // A selection that has just been disabled falls back to index 0, which is
                    // search by ID.
                    if (radioSearchOptions.SelectedIndex == 6 || radioSearchOptions.SelectedIndex == 7)
                    { radioSearchOptions.SelectedIndex = 0; }
                }
               
                if (radioSearchOptions.SelectedIndex == -1)
                {
                    radioSearchOptions.SelectedIndex = 0;
                }
                SetHoleTypeCheckAll();
                SetLoggersCheckAll();
            }
            finally
            {
                _Updating = false;
            }
        }

        private void SetHoleTypeCheckAll ()
        {
            // Needs dummy holes checked as well as every list item. With an empty list and dummy
            // holes checked, 0 == 0 makes it checked.
            checkHoleTypeAll.Checked = checkDummyHoles.Checked && checkListHoleTypes.CheckedItemsCount == checkListHoleTypes.ItemCount;
        }

        private void SetLoggersCheckAll ()
        {
            // An empty logger list also gives 0 == 0, so the box shows checked.
            checkLoggersAll.Checked = checkListLoggers.CheckedItemsCount == checkListLoggers.ItemCount;
        }

        private void checkHoleTypeAll_CheckedChanged(object sender, EventArgs e)
        {
            if (_Updating)
            { return; }
            // The dummy-hole box is treated as part of the hole type "all" set.
            checkDummyHoles.Checked = checkHoleTypeAll.Checked;
            if (checkHoleTypeAll.Checked)
            {
                checkListHoleTypes.CheckAll();
            }
            else
            {
                checkListHoleTypes.UnCheckAll();
            }
        }

        private void checkLoggersAll_CheckedChanged(object sender, EventArgs e)
        {
            if (_Updating)
            { return; }
            if (checkLoggersAll.Checked)
            {
                checkListLoggers.CheckAll();
            }
            else
            {
                checkListLoggers.UnCheckAll();
            }
        }
        /// <summary>
        /// Reports whether an entry's logger is still among the owner's current EBS leadins. It
        /// casts _HoleOwner to SPUGBlast, so the owner must be one.
        /// </summary>
        private bool FindLeadin (CheckedListBoxItem item)
        {
            foreach (SPUGLogger leadin in ((SPUGBlast)_HoleOwner).GetEBSLeadins())
            {
                if ((item.Value as ListBoxLeadin).leadin == leadin)
                { return true; }
            }
            return false;
        }
        /// <summary>
        /// Reports whether the list already holds this logger. Passing null finds the EBS entry.
        /// </summary>
        private bool FindLeadin (SPUGLogger leadin)
        {
            foreach (CheckedListBoxItem item in checkListLoggers.Items)
            {
                if ((item.Value as ListBoxLeadin).leadin == leadin)
                {  return true; }
            }
            return false;
        }

        /// <summary>
        /// Syncs the list in place rather than clearing it, so surviving entries keep their check
        /// state. Example: list {EBS, A, B} with leadins {B, C} removes A, adds C as checked and
        /// leaves B as it was.
        /// </summary>
        private void RefreshLoggerList()
        {
            if (_HoleOwner == null)
            {
                checkListLoggers.Items.Clear();
                return;
            }
            // Add EBS leadin
            if (!FindLeadin((SPUGLogger)null))
            {
                ListBoxLeadin newLeadin = new ListBoxLeadin();
                newLeadin.leadin = null;
                checkListLoggers.Items.Add(newLeadin, CheckState.Checked);
            }
            List<CheckedListBoxItem> deadList = new List<CheckedListBoxItem>();
            // Remove old logger leadins
            foreach (CheckedListBoxItem item in checkListLoggers.Items)
            {
                // The null test keeps the EBS entry from being removed.
                if (!FindLeadin(item) && (item.Value as ListBoxLeadin).leadin != null)
                {
                    deadList.Add(item);
                }
            }
            // Removal waits until enumeration of Items has finished, so the collection isn't
            // changed while it is being iterated.
            foreach (CheckedListBoxItem item in deadList)
            {
                checkListLoggers.Items.Remove(item);
            }
                    // Add any new loggers
            foreach (SPUGLogger leadin in ((SPUGBlast)_HoleOwner).GetEBSLeadins())
            {
                if (!FindLeadin(leadin))
                {
                    ListBoxLeadin newLeadin = new ListBoxLeadin();
                    newLeadin.leadin = leadin;
                    checkListLoggers.Items.Add(newLeadin, CheckState.Checked);
                }
            }
        }

        /// <summary>
        /// Reads the list's internal "model" field and "ViewInfo" property by reflection. If those
        /// members are absent, GetField or GetProperty returns null and this throws
        /// NullReferenceException.
        /// </summary>
        private int GetRealColumnWidth(CheckedListBoxControl listBox)
        {
            var fi = typeof(BaseListBoxControl).GetField("model", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var model = fi.GetValue(listBox) as BaseListBoxControl.ListBoxModel;
            var pi = model.GetType().GetProperty("ViewInfo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var viewInfo = pi.GetValue(model, null) as DevExpress.XtraEditors.ViewInfo.BaseListBoxViewInfo;
            return viewInfo.ColumnWidth;
        }

        private void PopulateHoleTypeList()
        {
            // The list is rebuilt from scratch each time; check states come from the manager, not
            // from the old items.
            checkListHoleTypes.Items.Clear();
            if (_HoleOwner == null)
            { return; }
            for (int holeType = 1; holeType <= CDDefinitions.MAX_HOLE_TYPES; holeType++)
            {
                // Hole types are numbered from 1 but HoleDefaults is zero-based: type 1 reads
                // HoleDefaults[0] and type MAX_HOLE_TYPES reads the last default.
                ListBoxHoleType holeTypeData = new ListBoxHoleType(holeType, (_HoleOwner as SPUGBlast).SPDesignData.HoleDefaults[holeType - 1].Name);
                // A hole type with no visibility type is listed but starts unchecked.
                bool isChecked = holeTypeData.VisibilityType != null ? _HoleOwner.HoleVisibilityMgr.IsVisible((SPHoleVisibilityType)holeTypeData.VisibilityType) : false;
                checkListHoleTypes.Items.Add(new CheckedListBoxItem(holeTypeData, isChecked));
            }
            checkListHoleTypes.MultiColumn = true;

            // The previous flag value is restored rather than cleared, so a call from inside
            // UpdateEnableState leaves it true for the rest of that method.
            bool wasUpdating = _Updating;
            _Updating = true;
            try
            {
                SetHoleTypeCheckAll();
            }
            finally
            {
                _Updating = wasUpdating;
            }
        }

        #endregion

        private void checkListLoggers_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            List<ListBoxLeadin> checkedItems = new List<ListBoxLeadin>();
            // Reading CheckedItems depends on ItemCheck being raised after the item's state has
            // changed. The total count goes with the checked set.
            foreach (CheckedListBoxItem item in checkListLoggers.CheckedItems)
            {
                checkedItems.Add(item.Value as ListBoxLeadin);                
            }
            _HoleOwner.HoleVisibilityMgr.SetVisibleLoggers(checkedItems.ToArray(), checkListLoggers.Items.Count);
        }

        private void checkListHoleTypes_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            // Entries without a visibility type are skipped. e.State is the item's new state.
            SPHoleVisibilityType? visType = (checkListHoleTypes.Items[e.Index].Value as ListBoxHoleType)?.VisibilityType;
            if (visType != null)
            {
                _HoleOwner.HoleVisibilityMgr.SetVisible((SPHoleVisibilityType)visType, e.State == CheckState.Checked);
            }
        }

        private void btnFindNext_Click(object sender, EventArgs e)
        {
            // Holds no search state of its own; continuing from the last match is left to whoever
            // handles the request.
            NotificationMgr.PostNotification(new NotificationFindHolesRequest(NotificationFindHolesRequestType.FindNext));
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // The case numbers must follow the order of the radio items in the resources. If
            // nothing is selected (-1), nothing is posted.
            switch (radioSearchOptions.SelectedIndex)
            {
                case 0:
                    NotificationMgr.PostNotification(new NotificationFindHolesRequest(NotificationFindHolesRequestType.FindByID));
                    break;
                case 1:
                    NotificationMgr.PostNotification(new NotificationFindHolesRequest(NotificationFindHolesRequestType.FindByInitID));
                    break;
                case 2:
                    NotificationMgr.PostNotification(new NotificationFindHolesRequest(NotificationFindHolesRequestType.FindEmpty));
                    break;
                case 3:
                    NotificationMgr.PostNotification(new NotificationFindHolesRequest(NotificationFindHolesRequestType.FindLoaded));
                    break;
                case 4:
                    NotificationMgr.PostNotification(new NotificationFindHolesRequest(NotificationFindHolesRequestType.FindMisfires));
                    break;
                case 5:
                    NotificationMgr.PostNotification(new NotificationFindHolesRequest(NotificationFindHolesRequestType.FindUnprogrammed));
                    break;
                case 6:
                    NotificationMgr.PostNotification(new NotificationFindHolesRequest(NotificationFindHolesRequestType.FindWirelessDrxID));
                    break;
                case 7:
                    NotificationMgr.PostNotification(new NotificationFindHolesRequest(NotificationFindHolesRequestType.FindWirelessBoosterID));
                    break;
            }
        }

        private void ucFilterAndSearch_Resize(object sender, EventArgs e)
        {
            // Each resize rebuilds the hole type list, re-reading names and visibility.
            PopulateHoleTypeList();
        }

        private void radioSearchOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Re-applies the wireless rules and the "all" box states after a selection change.
            UpdateEnableState();
        }

        #region INotifyObserver
        public void Notification(NotificationMessage anObject)
        {
            // Visibility changed elsewhere: the manager's check items and both "all" boxes are
            // brought back into line.
            if (anObject is NotifyHoleVisibilityChanged)
            {
                if (_HoleOwner != null)
                {
                    _HoleOwner.HoleVisibilityMgr.SetAllCheckItems();
                }
                UpdateEnableState();
            }
            else if (anObject is NotifyPreferencesUpdated)
            {
                SetUpNames();
            }
            else if (anObject is QuateLio.NotificationCultureChanged)
            {
                // Re-applies this control's resources so captions follow the new culture.
                var resources = new System.ComponentModel.ComponentResourceManager(GetType());
                resources.ApplyResources(this, "$this");
                QuateLio.LocalizationMgr.RefreshControlResources(resources, this);
            }

        }
        #endregion

        #region IucTranslationCheck
        public int GetNumTranslationViews()
        {
            // One translation view is reported; ShowTranslationView does nothing for any index.
            return 1;
        }

        public void ShowTranslationView(int view)
        {
        }
        #endregion
    }
}
