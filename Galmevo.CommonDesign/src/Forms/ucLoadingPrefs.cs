/*
 * Edits the loading options page, one check box per on/off option plus a radio group for
 * item-count rounding, against one of two targets chosen in SetDataContainer. When the container
 * is a DesignData the controls read from and write back to its properties; otherwise they load
 * from and save to the user's preference store under keys built by Key. The host must call
 * SetDataContainer before AcceptChanges, since _Settings decides which target AcceptChanges
 * writes.
 */
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Galmevo.CommonDesign.Properties;
using Galmevo.RMLibrary;

namespace Galmevo.CommonDesign.Forms
{
    /// <summary>
    /// The loading page: backfill tolerance, design lock, pillow decks, primer weight, packaged
    /// primers and how item counts are rounded. It edits a design's data (DataContainer) or, with
    /// no design, the user's starting values for new designs (the keys DesignData reads them from).
    /// </summary>
    public class ucLoadingPrefs : XtraUserControl, IModuleAppSettingsPage, IucTranslationCheck
    {
        private readonly LabelControl labelHeading = new LabelControl { Name = "labelHeading", Text = StrResources.stLoadingOptions };
        private readonly CheckEdit checkBackfillTolerance = new CheckEdit { Name = "checkBackfillTolerance", Text = "Use the backfill tolerance" };
        private readonly CheckEdit checkLockDesign = new CheckEdit { Name = "checkLockDesign", Text = "Lock the design" };
        private readonly CheckEdit checkPillowDecks = new CheckEdit { Name = "checkPillowDecks", Text = "Use pillow decks" };
        private readonly CheckEdit checkPrimerWeight = new CheckEdit { Name = "checkPrimerWeight", Text = "Include the primers' weight" };
        private readonly CheckEdit checkPackagedPrimers = new CheckEdit { Name = "checkPackagedPrimers", Text = "Packaged products as primers" };
        private readonly LabelControl labelRounding = new LabelControl { Name = "labelRounding", Text = StrResources.stItems };
        /// <summary>
        /// The item order here must follow ItemCountRounding's numeric values, because the
        /// selection is moved to and from the enum by casting SelectedIndex.
        /// </summary>
        private readonly RadioGroup rgRounding = new RadioGroup { Name = "rgRounding", Height = 80 };
        /// <summary>
        /// The design being edited; null means the page edits the starting values for new designs
        /// instead.
        /// </summary>
        private DesignData _Settings;

        public ucLoadingPrefs()
        {
            var panel = PrefsPageLayout.Begin(this, labelHeading);
            foreach (var check in new[] { checkBackfillTolerance, checkLockDesign, checkPillowDecks, checkPrimerWeight, checkPackagedPrimers })
                PrefsPageLayout.Add(panel, check);
            PrefsPageLayout.Add(panel, labelRounding);
            PrefsPageLayout.Add(panel, rgRounding);
            // Items go in as Truncate, RoundNearest, RoundToHalf; SetDataContainer and
            // AcceptChanges map SelectedIndex straight to the enum, so reordering these breaks the
            // mapping.
            rgRounding.Properties.Items.AddRange(new[] {
                new RadioGroupItem(ItemCountRounding.Truncate, StrResources.stItemCountTruncate),
                new RadioGroupItem(ItemCountRounding.RoundNearest, StrResources.stItemCountRound),
                new RadioGroupItem(ItemCountRounding.RoundToHalf, StrResources.stItemCountRoundHalf) });
        }

        /// <summary>
        /// Builds a preference path under the design-data node, so "X" becomes PREF_NODENAME +
        /// "/X"; AcceptChanges and CopyFromProgramSettings must build the same keys for values to
        /// round-trip.
        /// </summary>
        private static string Key(string name) => DesignData.PREF_NODENAME + "/" + name;

        public string GetSettingsCaption() => StrResources.stLoadingOptions;

        public bool ProgramOnly() => false;

        public void SetDataContainer(object dataContainer)
        {
            // Anything that is not a DesignData, null included, switches the page to editing the
            // user's starting values.
            _Settings = dataContainer as DesignData;
            if (_Settings == null)
            {
                // The heading gains a suffix marking these as values for new blasts.
                labelHeading.Text += " " + StrResources.stForNewBlasts;
                CopyFromProgramSettings();
                return;
            }
            checkBackfillTolerance.Checked = _Settings.UseBackfillTolerance;
            checkLockDesign.Checked = _Settings.LockDesign;
            checkPillowDecks.Checked = _Settings.UsePillowDecks;
            checkPrimerWeight.Checked = _Settings.InclPrimerWeight;
            checkPackagedPrimers.Checked = _Settings.PackagedPrimers;
            // The cast relies on the enum values matching the item order added in the constructor.
            rgRounding.SelectedIndex = (int)_Settings.ItemCountRounding;
        }

        public bool AcceptChanges(ref bool restartRequired)
        {
            // Without a design the choices are stored as user preferences, under the same keys
            // CopyFromProgramSettings reads back.
            if (_Settings == null)
            {
                PreferenceMgr.UserData.SetValue(Key(DesignData.PREF_USEBACKFILLTOL), checkBackfillTolerance.Checked);
                PreferenceMgr.UserData.SetValue(Key(DesignData.PREF_LOCKDESIGN), checkLockDesign.Checked);
                PreferenceMgr.UserData.SetValue(Key(RMSelectorMgr.PREF_USEPILLOWDECKS), checkPillowDecks.Checked);
                PreferenceMgr.UserData.SetValue(Key(DesignData.PREF_USEPRIMERWEIGHT), checkPrimerWeight.Checked);
                PreferenceMgr.UserData.SetValue(Key(DesignData.PREF_PACKAGEDPRIMERS), checkPackagedPrimers.Checked);
                // Rounding is stored as the enum value, not the bare index.
                PreferenceMgr.UserData.SetValue(Key(DesignData.PREF_ITEMROUNDING), (ItemCountRounding)rgRounding.SelectedIndex);
                // Both paths return true and leave restartRequired as passed.
                return true;
            }
            _Settings.UseBackfillTolerance = checkBackfillTolerance.Checked;
            _Settings.LockDesign = checkLockDesign.Checked;
            _Settings.UsePillowDecks = checkPillowDecks.Checked;
            _Settings.InclPrimerWeight = checkPrimerWeight.Checked;
            _Settings.PackagedPrimers = checkPackagedPrimers.Checked;
            _Settings.ItemCountRounding = (ItemCountRounding)rgRounding.SelectedIndex;
            return true;
        }

        /// <summary>
        /// Loads each control from the user's preferences, falling back to the RMSelectorMgr
        /// defaults; the design lock falls back to true and rounding to RoundNearest when no value
        /// is stored.
        /// </summary>
        public void CopyFromProgramSettings()
        {
            checkBackfillTolerance.Checked = PreferenceMgr.UserData.asBool(Key(DesignData.PREF_USEBACKFILLTOL), RMSelectorMgr.DEF_USE_BACKFILLTOL);
            checkLockDesign.Checked = PreferenceMgr.UserData.asBool(Key(DesignData.PREF_LOCKDESIGN), true);
            checkPillowDecks.Checked = PreferenceMgr.UserData.asBool(Key(RMSelectorMgr.PREF_USEPILLOWDECKS), RMSelectorMgr.DEF_USE_PILLOWDECKS);
            checkPrimerWeight.Checked = PreferenceMgr.UserData.asBool(Key(DesignData.PREF_USEPRIMERWEIGHT), RMSelectorMgr.DEF_USEPRIMER_WEIGHT);
            checkPackagedPrimers.Checked = PreferenceMgr.UserData.asBool(Key(DesignData.PREF_PACKAGEDPRIMERS), RMSelectorMgr.DEF_PACKAGEDPRIMERS);
            // asEnum returns an object, so it is cast to the enum first and then to the index the
            // radio group uses.
            rgRounding.SelectedIndex = (int)(ItemCountRounding)PreferenceMgr.UserData.asEnum(Key(DesignData.PREF_ITEMROUNDING), typeof(ItemCountRounding), ItemCountRounding.RoundNearest);
        }

        /// <summary>
        /// The page offers a single translation view.
        /// </summary>
        public int GetNumTranslationViews() => 1;

        public void ShowTranslationView(int view)
        {
        }
    }
}
