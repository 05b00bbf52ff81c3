/*
 * Lets the user pick decks within SPUGHole entities while an EbsDeckSetToolWorkbox is open.
 * Selection is set up for multiple subselections only, filtered to holes, and each subselection is
 * forwarded with its hole to the workbox's TimePickup. OnClick creates the workbox once, shows it,
 * sets the status text and shows layer 2. Closing hides the workbox and ClearProject discards it.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using Calnoza.WinForms;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Tools
{
    public class SPEbsDeckAddSubTool : EVBaseSelectTool
    {
        private BarItem _ShowWorkboxMenu = null;
        private Form _Workbox = null;
        /// <summary>
        /// Null when no workbox exists yet or when the workbox is a different form type.
        /// </summary>
        private EbsDeckSetToolWorkbox _EbsDeckSetToolWorkbox => _Workbox as EbsDeckSetToolWorkbox;


        public SPEbsDeckAddSubTool()
            : base()
        {
            Initialise();
        }

        public SPEbsDeckAddSubTool(BarButtonItem button)
            : base(button)
        {
            Initialise();
        }

        private void Initialise()
        {
            _ToolType = ToolMode.SelectionTool;

            _ToolName = strResources.stEbsDeckAddSubTool;
            _ToolHint = strResources.stEbsDeckAddSubToolHint;

            // Only subselections within an entity are taken, several may be picked, and entities
            // other than SPUGHole are filtered out.
            AllowMultipleSelect = true;
            AllowSubSelect = true;
            SubSelectOnly = true;
            TypeFilter = typeof(SPUGHole);
        }

        public override Cursor Cursor
        {
            get
            {
                System.IO.Stream stream = new System.IO.MemoryStream(Properties.Resources.SPEBSDeckSetTool);
                return new Cursor(stream);
            }
        }

        /// <summary>
        /// The show-workbox item is enabled only while the workbox is hidden, and is left unchanged
        /// if either the item or the workbox is missing.
        /// </summary>
        public override void BeforePopup(PopupMenu menu)
        {
            if (_ShowWorkboxMenu != null && _Workbox != null)
                _ShowWorkboxMenu.Enabled = !_Workbox.Visible;
        }

        public override void MouseClick(MouseEventArgs e)
        {
            // Acts only when both a selected entity and a subselection exist.
            if (_SelectedObject == null || _Subselected == null)
                return;

            if (IsShiftDown() && _SelectedObject.Entity is SPUGHole && _Subselected is int deckIndex)
            {
                SPUGHole e1 = _SelectedObject.Entity as SPUGHole;
                CommonDesign.ChargeInfo deck = e1.FindChargeAtDeckIndex(deckIndex);
                if (deck != null)
                {
                    double time = deck.MeanInholeTime;
                }
            }
        }



        public override void OnClick()
        {
            // Created once with the current blast and reused until ClearProject clears it.
            if (_Workbox == null)
                _Workbox = new EbsDeckSetToolWorkbox(_Manager.EntityOwner as SPUGBlast, this) { Owner = AppUtils.MainForm };

            _Workbox.Show(AppUtils.MainForm);

            SetProgressStatus(0, strResources.stEbsDeckSetToolStatus);
            EnsureLayerVisible(2, true);
        }

        public override void Closing()
        {
            if (_Workbox != null)
                _Workbox.Hide();
        }

        public override void ClearProject()
        {
            _Workbox = null;
        }

        public override void OnSingleObjectSelect(BaseEntity entity)
        {
            base.OnSingleObjectSelect(entity);
        }

        public override void SubSelect(BaseEntity selected, object subSelect)
        {
            // Requires OnClick to have created the workbox first; selections on entities other
            // than holes are ignored.
            if (selected is SPUGHole hole) _EbsDeckSetToolWorkbox.TimePickup(hole, subSelect);
        }

        private void mnuShowWorkbox_Click(object sender, EventArgs e)
        {
            // Shows the workbox again, owned by the main form, if it has been hidden.
            if (!_Workbox.Visible)
                _Workbox.Show(AppUtils.MainForm);
        }
    }
}
