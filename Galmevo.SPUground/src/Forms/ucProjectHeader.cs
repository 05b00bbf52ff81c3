using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Calnoza.WinForms;
using DevExpress.XtraEditors;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Forms
{
    /// <summary>
    /// Settings page of a project's header: title, author and description of the file, mine, location, customer,
    /// shot firer and comment of the blast.
    /// </summary>
    public class ucProjectHeader : XtraUserControl, IModuleAppSettingsPage
    {
        /// <summary>
        /// Each editor is paired with a getter and a setter on the blast, so loading and saving go
        /// through one list.
        /// </summary>
        readonly List<(TextEdit edit, Func<SPUGBlast, string> get, Action<SPUGBlast, string> set)> _Fields =
            new List<(TextEdit, Func<SPUGBlast, string>, Action<SPUGBlast, string>)>();
        SPUGBlast _Blast;

        public ucProjectHeader()
        {
            AddField(strResources.stTitle, b => b.FileHeader.Title, (b, v) => b.FileHeader.Title = v);
            AddField(strResources.stAuthor, b => b.FileHeader.Author, (b, v) => b.FileHeader.Author = v);
            AddField(strResources.stDescription, b => b.FileHeader.Description, (b, v) => b.FileHeader.Description = v);
            AddField(strResources.stMine, b => b.BlastHeader.Mine, (b, v) => b.BlastHeader.Mine = v);
            AddField(strResources.stLocation, b => b.BlastHeader.Location, (b, v) => b.BlastHeader.Location = v);
            AddField(strResources.stCustomer, b => b.BlastHeader.Customer, (b, v) => b.BlastHeader.Customer = v);
            AddField(strResources.stShotFirer, b => b.BlastHeader.ShotFirer, (b, v) => b.BlastHeader.ShotFirer = v);
            AddField(strResources.stComment, b => b.BlastHeader.Comment, (b, v) => b.BlastHeader.Comment = v);
            // The page height fits all fields. Example: 12 + 30 * 8 = 252 pixels.
            Size = new System.Drawing.Size(400, 12 + 30 * _Fields.Count);
        }

        void AddField(string caption, Func<SPUGBlast, string> get, Action<SPUGBlast, string> set)
        {
            int top = 12 + 30 * _Fields.Count;
            TextEdit edit = new TextEdit { Left = 110, Top = top, Width = 270, Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right };
            Controls.Add(new LabelControl { Text = caption, Left = 12, Top = top + 3 });
            Controls.Add(edit);
            _Fields.Add((edit, get, set));
        }

        public string GetSettingsCaption()
        {
            return strResources.stProjectHeader;
        }

        public void SetDataContainer(object dataContainer)
        {
            // A container that is not an SPUGBlast leaves _Blast null. The editors then keep their
            // text and AcceptChanges writes nothing.
            _Blast = dataContainer as SPUGBlast;
            if (_Blast != null)
                foreach (var field in _Fields)
                    field.edit.Text = field.get(_Blast) ?? "";
        }

        public bool AcceptChanges(ref bool restartRequired)
        {
            if (_Blast == null)
                return true;
            foreach (var field in _Fields)
            {
                // The stored value is compared with null mapped to "". This way, a null field left
                // empty is not overwritten with "" and does not mark the project dirty.
                if (field.edit.Text == (field.get(_Blast) ?? ""))
                    continue;
                field.set(_Blast, field.edit.Text);
                // The project is marked dirty only when at least one field actually changed. The
                // writes are not wrapped in an undo transaction.
                _Blast.IsDirty = true;
            }
            return true;
        }

        public bool ProgramOnly()
        {
            // These fields belong to a project, so the page is not program-only.
            return false;
        }

        public void CopyFromProgramSettings()
        {
        }
    }
}
