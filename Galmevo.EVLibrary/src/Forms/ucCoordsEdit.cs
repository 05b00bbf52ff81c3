/*
 * Lays out three labelled COORD spin editors in a single row and exposes them as X, Y and Z and as
 * one T3DVector. The columns alternate between auto-sized labels and editors, and each editor
 * takes a third of the remaining width. Reading Coords builds a vector from the three editors;
 * setting it splits a vector into them.
 */
using System.Windows.Forms;
using Galmevo.WinForms;

namespace Galmevo.EVLibrary.Forms
{
    /// <summary>X, Y and Z editors side by side (UI class COORD), for one point or several selected ones (each may be Mixed).</summary>
    public class ucCoordsEdit : UserControl
    {
        public ucGroupSpinEdit editX, editY, editZ;

        public ucCoordsEdit()
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 6, RowCount = 1, Margin = Padding.Empty };
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            foreach (var name in new[] { "X", "Y", "Z" })
            {
                var edit = new ucGroupSpinEdit { Tag = "COORD", Anchor = AnchorStyles.Left | AnchorStyles.Right, Margin = new Padding(2, 0, 2, 0) };
                table.Controls.Add(new Label { Text = name, AutoSize = true, Anchor = AnchorStyles.Left });
                table.Controls.Add(edit);
                // Stores each editor in its field by axis as it is created.
                if (name == "X") editX = edit; else if (name == "Y") editY = edit; else editZ = edit;
            }
            for (int i = 0; i < 6; i++)
                table.ColumnStyles.Add(i % 2 == 0 ? new ColumnStyle(SizeType.AutoSize) : new ColumnStyle(SizeType.Percent, 33.3f));
            Controls.Add(table);
            Height = 24;
            UIEditControlsMgr.SetUIEditors(this);
        }

        public double X { get { return editX.Value; } set { editX.Value = value; } }
        public double Y { get { return editY.Value; } set { editY.Value = value; } }
        public double Z { get { return editZ.Value; } set { editZ.Value = value; } }

        public T3DVector Coords
        {
            // A new vector on each read, so changing the result leaves the editors as they are.
            get { return new T3DVector(X, Y, Z); }
            set { X = value.X; Y = value.Y; Z = value.Z; }
        }
    }
}
