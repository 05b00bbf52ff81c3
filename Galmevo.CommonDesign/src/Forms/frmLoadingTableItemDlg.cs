/*
 * Edits one loading-table record. The constructor adds one spin per deck, labelled counting down
 * from topDeck, and a running total of their lengths. Both public Execute overloads go through the
 * private one, which writes the spins into the item in internal units only when OK was pressed and
 * Delete was not. Delete also closes with OK but sets a flag first, so the caller sees delete =
 * true and the item unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using QuateLio;

namespace Galmevo.CommonDesign.Forms
{
    /// <summary>
    /// Edits one record of a loading table: the length of each of the table's decks for one
    /// segment length (the decks numbered as the table shows them, from topDeck down). Editing a
    /// record the table holds also offers to delete it.
    /// </summary>
    public class frmLoadingTableItemDlg : XtraForm
    {
        private readonly List<SpinEdit> _Lengths = new List<SpinEdit>();
        private readonly LabelControl labelTotal = new LabelControl { Name = "labelTotal", AutoSize = true };
        private bool _Delete;

        public static bool Execute(IWin32Window owner, HoleLoadingTableItem item, int topDeck)
        {
            return Execute(owner, item, topDeck, false, out _);
        }

        /// <summary>
        /// This overload offers the Delete button and reports whether it was chosen.
        /// </summary>
        public static bool Execute(IWin32Window owner, HoleLoadingTableItem item, int topDeck, out bool delete, int rowHandle)
        {
            return Execute(owner, item, topDeck, true, out delete);
        }

        private static bool Execute(IWin32Window owner, HoleLoadingTableItem item, int topDeck, bool canDelete, out bool delete)
        {
            using (frmLoadingTableItemDlg dlg = new frmLoadingTableItemDlg(item, topDeck, canDelete))
            {
                bool ok = dlg.ShowDialog(owner) == DialogResult.OK;
                // delete can only be true after an OK close with the flag set; Cancel returns
                // false with delete false.
                delete = ok && dlg._Delete;
                if (ok && !delete)
                    for (int i = 0; i < item.NumDecks; i++)
                        item[i] = UnitsMgr.ConvertExternal((double)dlg._Lengths[i].Value, UnitType.utLength);
                return ok;
            }
        }

        public frmLoadingTableItemDlg(HoleLoadingTableItem item, int topDeck, bool canDelete)
        {
            var table = DialogLayout.Begin(this, "Loading table record");
            for (int i = 0; i < item.NumDecks; i++)
            {
                SpinEdit spin = DialogLayout.Spin("editDeck" + (i + 1), 0, 10000, 2);
                spin.Value = (decimal)Math.Round(UnitsMgr.Convert(item[i], UnitType.utLength), 2);
                // Each change refreshes the total, summed from the shown values in display units.
                spin.EditValueChanged += (s, e) => UpdateTotal();
                // The spin at index i writes item[i] but is labelled topDeck - i: with topDeck 3
                // and three decks, the labels read Deck 3, Deck 2, Deck 1.
                _Lengths.Add(DialogLayout.Add(table, "Deck " + (topDeck - i) + " (" + UnitsMgr.UnitStr(UnitType.utLength) + ")", spin));
            }
            DialogLayout.Add(table, "Segment length", labelTotal);
            var buttons = new List<SimpleButton> { DialogLayout.Button("btnOK", "OK", DialogResult.OK) };
            if (canDelete)
            {
                SimpleButton btnDelete = DialogLayout.Button("btnDelete", "Delete", DialogResult.OK);
                // The Click handler sets the flag before ShowDialog returns, so Execute sees it.
                btnDelete.Click += (s, e) => _Delete = true;
                buttons.Add(btnDelete);
            }
            buttons.Add(DialogLayout.Button("btnCancel", "Cancel", DialogResult.Cancel));
            // End makes the first button (OK) the accept button and the last (Cancel) the cancel
            // button; Delete, between them, is neither.
            DialogLayout.End(this, buttons.ToArray());
            // Called once here so the total shows before any edit.
            UpdateTotal();
        }

        private void UpdateTotal()
        {
            decimal total = 0;
            foreach (SpinEdit spin in _Lengths)
                total += spin.Value;
            labelTotal.Text = total.ToString("0.00") + " " + UnitsMgr.UnitStr(UnitType.utLength);
        }
    }
}
