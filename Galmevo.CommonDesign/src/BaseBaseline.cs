using System.Collections.Generic;
using Calnoza.Utils.IO;
using Galmevo.EVLibrary;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// A baseline: the line that the rows of a pattern are numbered from. A row joins it through
    /// AddRow (or BaseRow.Baseline) and its place in Rows is its number.
    /// </summary>
    [XSerializable]
    public class BaseBaseline : BaseLineObj
    {
        private readonly List<BaseRow> _Rows = new List<BaseRow>();
        private readonly HashSet<BaseRow> _SnapShot = new HashSet<BaseRow>();

        public List<BaseRow> Rows => _Rows;
        public int Count => _Rows.Count;

        /// <summary>Puts the row on this baseline, recording the change for undo.</summary>
        public void AddRow(BaseRow row)
        {
            Owner?.UndoManager.MarkForEditUndo(row);
            row.Baseline = this;
        }

        public void ClearUndoSnapShotFlags()
        {
            _SnapShot.Clear();
        }

        /// <summary>Records for undo, once each, the rows from the index on, whose numbers are about to change.</summary>
        public void TakeUndoSnapShot(int index)
        {
            for (int i = System.Math.Max(index, 0); i < _Rows.Count; i++)
                if (_SnapShot.Add(_Rows[i]))
                    Owner?.UndoManager.MarkForEditUndo(_Rows[i]);
        }

        /// <summary>The rows from the index on have new numbers: they and their holes are redrawn.</summary>
        public void UpdateRowPositions(int index, bool moveHoles, bool redraw)
        {
            for (int i = System.Math.Max(index, 0); i < _Rows.Count; i++)
            {
                if (moveHoles)
                    _Rows[i].CalculatePosition();
                if (redraw)
                {
                    _Rows[i].InvalidateDisplay();
                    foreach (BaseNode node in _Rows[i].Holes)
                        node.InvalidateDisplay();
                }
            }
        }
    }
}
