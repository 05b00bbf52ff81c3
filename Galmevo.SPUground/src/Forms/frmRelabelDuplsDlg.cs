/*
 * Lists holes whose full IDs repeat and lets the user type new IDs or have them proposed, then
 * applies them as hole ID changes. In the static Execute path there is no tool, and the dialog
 * applies the changes while closing with OK, inside an undo transaction that Execute opened. When
 * built with a tool, the OK button applies the changes in a transaction of its own and closes the
 * form. FindDuplicates builds the DuplicateItem rows bound to the grid, and DuplicateItem.AutoSet
 * proposes IDs that match no hole and no other row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using static Galmevo.CommonDesign.CDDefinitions;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.Tools;
using QuateLio;
using Calnoza.WinForms;
using DevExpress.XtraEditors.Repository;
using SHOTPlus.Services;

namespace Galmevo.SPUground.Forms
{
   public partial class frmRelabelDuplsDlg : DevExpress.XtraEditors.XtraForm, 
      IFormTranslationCheck
   {
      private SPUGBlast _Owner;
      private List<DuplicateItem> _Duplicates;
      /// <summary>
      /// Null in the Execute path; a non-null tool switches OK, Cancel and applying to the
      /// tool-mode behaviour.
      /// </summary>
      private SPRelabelDuplTool _Tool;
      /// <summary>
      /// True from Load until the first scan in Shown ends, and during every scan, so
      /// OwnerRefreshed does nothing then.
      /// </summary>
      private bool _CalcDupl = false;
      /// <summary>
      /// Highest HoleID that parses as an int, or -1 when none does; used by AutoSet.
      /// </summary>
      private int _MaxHoleId;
      private EBSLoggerType? _loggerType;
      private Calnoza.WinForms.UserInterfacePrefsMgr _UIPrefs;
      private bool _TransCheck = false;

      /// <summary>
      /// Executed it self.
      /// </summary>
      /// <param name="parent"></param>
      /// <param name="owner"></param>
      /// <returns></returns>
      public static bool Execute(IWin32Window parent, SPUGBlast owner)
      {
         using (frmRelabelDuplsDlg dlg = new frmRelabelDuplsDlg())
         {
            dlg._Owner = owner;
            dlg._loggerType = GetLoggerType(owner);
            // Every hole is marked before the dialog opens because FormClosing applies the new IDs
            // before ShowDialog returns, so those edits fall inside this transaction; a result
            // other than OK aborts it.
            owner.UndoManager.BeginTransaction(strResources.stUndoRelabelDupls);
            foreach (BaseNode node in owner.Nodes)
            {
               if (node is BaseHole)
                  owner.UndoManager.MarkForEditUndo(node);
            }
            if (dlg.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK)
            {
               owner.UndoManager.CommitTransaction();
               return true;
            }
            owner.UndoManager.AbortTransaction();
         }
         return false;
      }

      /// <summary>
      /// Gets the type of the logger.
      /// </summary>
      /// <param name="owner">The owner.</param>
      /// <returns></returns>
      private static EBSLoggerType? GetLoggerType(SPUGBlast owner)
      {
         // Null when owner or Loggers is null or there is no SPUGLogger; otherwise the type of the
         // first one.
         return owner?.Loggers?.OfType<SPUGLogger>().Select(x => x.LoggerType).FirstOrDefault();
      }

      public frmRelabelDuplsDlg()
      {
         InitializeComponent();
         _UIPrefs = new UserInterfacePrefsMgr(this);
      }

      /// <summary>
      /// Tool mode: OK and Cancel close the form themselves instead of relying on the buttons'
      /// DialogResult.
      /// </summary>
      public frmRelabelDuplsDlg(SPUGBlast owner, SPRelabelDuplTool tool)
         : this()
      {
         _Owner = owner;
         _Tool = tool;
      }

      public void OwnerRefreshed()
      {
         if (_CalcDupl)
            return;

         FindDuplicates();
         gridControl1.DataSource = _Duplicates;
         gridControl1.RefreshDataSource();
         gridControl1.Invalidate();
      }

      private void frmRelabelDuplsDlg_Load(object sender, EventArgs e)
      {
         // In a translation view no owner is set, so all owner work is skipped.
         if (_TransCheck)
            return;

         _UIPrefs.RememberForm(UIPrefsFormResize.PositionSize);

         // Blocks OwnerRefreshed until Shown has run the first scan.
         _CalcDupl = true;
      }

      private void frmRelabelDuplsDlg_Shown(object sender, EventArgs e)
      {
         if (_TransCheck)
            return;

         AnalyticsService.Instance.TrackFormView(this);
         FindDuplicates();
         gridControl1.DataSource = _Duplicates;
         if (_Duplicates.Count == 0)
            MessageBoxEnh.Show(strResources.stNoDuplsFound);
      }

      private void FindDuplicates()
      {
         _CalcDupl = true;

         // Selection is cleared first so that, after the scan, only the reported duplicates are
         // selected.
         _Owner.SelectNone();
         List<SPUGHole> holes = new List<SPUGHole>();
         _Duplicates = new List<DuplicateItem>();
         _MaxHoleId = -1;

         foreach (SPUGHole hole in _Owner.Holes().OfType<SPUGHole>())
         {
            holes.Add(hole);
            if (int.TryParse(hole.HoleID, out int id))
               _MaxHoleId = Math.Max(id, _MaxHoleId);
         }

         // Sorting brings equal IDs next to each other, so one pass over neighbours finds every
         // repeat.
         holes.Sort(SPUGHole.HoleIDComparisonEx);

         for (int i = 1; i < holes.Count; i++)
         {
            // Comparison is on the trimmed FullHoleID, ignoring case; the first hole of a run is
            // kept and every later one is listed. With three holes labelled A1, A2 and A1 the
            // second A1 is listed and selected.
            if (string.Equals(holes[i - 1].FullHoleID?.Trim(), holes[i].FullHoleID?.Trim(), StringComparison.OrdinalIgnoreCase))
            {
               holes[i].Selected = true;
               _Duplicates.Add(new DuplicateItem(holes[i]));
            }
         }

         _CalcDupl = false;
      }

      /// <summary>
      /// Applies the current duplicate hole id changes.
      /// </summary>
      private void ApplyReLabel()
      {
         // Tool mode opens its own transaction; the Execute path is already inside the one Execute
         // opened.
         bool isOwner = _Tool != null;
         if (isOwner)
            _Owner.UndoManager.BeginTransaction(strResources.stUndoRelabelDupls);

         foreach (DuplicateItem item in _Duplicates)
         {
            // Rows left blank keep their old ID and so stay duplicates.
            if (!string.IsNullOrWhiteSpace(item.NewId))
            {
               if (isOwner)
                  _Owner.UndoManager.MarkForEditUndo(item.Hole);
               item.Hole.HoleID = item.NewId;
            }
         }

         if (isOwner)
         {
            _Owner.UndoManager.CommitTransaction();
            _Owner.RefreshViews();
         }
         else
         {
            // Rescanning leaves _Duplicates holding only what is still duplicated, which
            // FormClosing checks.
            FindDuplicates();
            gridControl1.DataSource = _Duplicates;
            gridControl1.RefreshDataSource();
            gridControl1.Invalidate();
         }
      }
      
      private void frmRelabelDuplsDlg_FormClosing(object sender, FormClosingEventArgs e)
      {
         _UIPrefs.Save();
         // With OK in the Execute path, the remaining duplicates cancel the close, so the dialog
         // stays open with the rescanned list until none remain or the user cancels.
         if (DialogResult == System.Windows.Forms.DialogResult.OK && _Tool == null)
         {
            //In normal owner (non tool) mode, this dialog applies changes itself, not the _Tool class.
            ApplyReLabel();
            if (_Duplicates.Count > 0)
            {
               e.Cancel = true;
               MessageBoxEnh.Show(strResources.stStillHaveDuplIds);
               return;
            }
         }

         // The IsClosing check keeps the tool from being closed again while it is already closing
         // this form.
         if (_Tool != null && !_Tool.IsClosing)
            _Tool.Close();
      }

      /// <summary>
      /// Proposes an ID for every row still blank; typed entries are kept because AutoSet returns
      /// when NewId is not empty. Passing _Duplicates makes each row avoid IDs already proposed for
      /// earlier rows.
      /// </summary>
      private void simpleButton1_Click(object sender, EventArgs e)
      {
         foreach (DuplicateItem item in _Duplicates)
         {
            // Make sure loggerType info available
            if (!_loggerType.HasValue)
               _loggerType = GetLoggerType(_Owner);
            item.AutoSet(_MaxHoleId, _Owner.Nodes, _loggerType, _Duplicates);
         }
         
         gridControl1.RefreshDataSource();
         gridControl1.Invalidate();
      }

      private void btnOK_Click(object sender, EventArgs e)
      {
         // In the Execute path this does nothing; the button's DialogResult closes the form and
         // FormClosing applies the changes.
         if (_Tool == null)
            return;
         ApplyReLabel();
         if (_Duplicates.Count > 0)
         {
            MessageBoxEnh.Show(strResources.stStillHaveDuplIds);
         }
         else
         {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
         }
      }

      private void btnCancel_Click(object sender, EventArgs e)
      {
         if (_Tool == null)
            return;

         DialogResult = System.Windows.Forms.DialogResult.Cancel;
         Close();
      }

      #region IFormTranslationCheck Members

      public int GetNumTranslationViews()
      {
         return 1;
      }

      public void ShowTranslationView(int view)
      {
         // The flag makes Load and Shown skip owner work so the form can be shown empty.
         _TransCheck = true;
         Show();
      }
      
      #endregion
   }

   /// <summary>
   /// Grid row; OldId and NewId match the column field names, and OldId reads the hole live, so
   /// after relabelling it shows the applied ID.
   /// </summary>
   public class DuplicateItem
   {
      public BaseHole Hole { get; set; }
      public string OldId { get => Hole.HoleID; }
      public string NewId { get; set; }
      public double X { get => Hole.Coords.X; }
      public double Y { get => Hole.Coords.Y; }

      public DuplicateItem(BaseHole hole)
      {
         Hole = hole;
         NewId = string.Empty;
      }

      public void AutoSet(int maxHoleId, C5.HashedArrayList<BaseNode> nodes, EBSLoggerType? loggerType, 
         List<DuplicateItem> duplicates = null)
      {
         if (NewId != string.Empty)
            return;
         // BHIDApex IDs are limited to eight characters and built as X, up to six characters of
         // the BHID, the hole ID part, then a number.
         if (loggerType.HasValue && loggerType == EBSLoggerType.BHIDApex)
         {
            string bhid;
            string bhPrefix = string.Empty;
            string holeID;
            string holeNoStr;
            // For illustration, bhid AB, an empty hole ID part and number 123456 give id XAB;
            // XAB123456 has nine characters, so the number is cut to its first five digits and
            // XAB12345 is tried.
            BaseHole.SplitHoleID(OldId, out bhid, out holeID, out holeNoStr);
            if (string.IsNullOrEmpty(bhid))
               bhPrefix = "X";
            else
            {
               if (bhid.Length > 6)
                  bhPrefix = bhid.Substring(0, 6);
               else
                  bhPrefix = bhid;
               bhPrefix = "X" + bhPrefix;
            }
            
            string id = bhPrefix + holeID;
            // controlling max length to 8 of ID number. Max number of Hole ID for BHID is 8 = BHIDXXXXXIDHHHHHHHH
            if (!uint.TryParse(holeNoStr, out uint holeID_Num))
               holeID_Num = 1;
            else
            {
               // Controlling max length
               if (holeNoStr.Length > 8)
                  holeID_Num = Convert.ToUInt32(holeNoStr.Substring(0, 8));
            }

            // Control max length as per integer conversion above, truncate if above 8 Hole IDs
            if ((id + holeID_Num).Length > 8)
            {
               int numCount = 8 - id.Length;
               // Happens when the prefix and hole ID part alone fill eight characters, for example
               // a six-character BHID plus X plus one character.
               if (numCount <= 0)
               {
                  NewId = "MAX FOUND";
                  return;
               }
               holeID_Num = Convert.ToUInt32(holeID_Num.ToString().Substring(0, numCount));
            }

            string regular = id + holeID_Num;
            while (!IsHoleIdUnique(nodes, regular, duplicates))
            {
               // controlling length of hole id generated below
               int lengthAvail = 8 - id.Length;
               try
               {
                  // Counts up while the ID is taken; once the number needs more digits than
                  // remain, for example 99999 becoming 100000 with five free digits, the row gets
                  // MAX FOUND.
                  holeID_Num++;
                  if (holeID_Num.ToString().Length > lengthAvail)
                  {
                     NewId = "MAX FOUND";
                     return;
                  }
               }
               catch (OverflowException)
               {
                  NewId = "MAX FOUND";
                  return;
               }
               catch (Exception)
               {
                  NewId = "ERROR FOUND";
                  return;
               }
               regular = id + holeID_Num;
            }
            NewId = regular;
         }
         else
         {
            string bhid;
            string holeID;
            string holeNoStr;
            BaseHole.SplitHoleID(OldId, out bhid, out holeID, out holeNoStr);
            // A short BHID that has no X gets an X inserted, which separates it from the original.
            // While that ID is taken, by a hole or by another row, one more X is inserted.
            if (bhid.Length < 4 && !bhid.ToUpper().Contains("X"))
            {
               string x = "X";
               while (!IsHoleIdUnique(nodes, bhid + x + holeID + holeNoStr, duplicates))
                  x += "X";
               NewId = bhid + x + holeID + holeNoStr;
            }
            else
            {
               // When no hole ID is a positive number this branch sets nothing and NewId stays
               // empty.
               if (maxHoleId > 0)
               {
                  // This rounds up to the next full thousand above the highest numeric ID. For
                  // example, 2345 gives 3000, which is appended to the old number part; it counts
                  // on from there while that ID is taken.
                  int id = (int)((maxHoleId / 1000 + 1) * 1000);
                  // The number is joined as text, so an old number part of 12 with 3000 gives
                  // 123000.
                  while (!IsHoleIdUnique(nodes, bhid + holeID + (holeNoStr + id.ToString()), duplicates))
                     id++;
                  NewId = bhid + holeID + (holeNoStr + id.ToString());
               }
            }
         }
      }

      /// <summary>
      /// Trimmed, case-insensitive match against every row's proposed NewId and every hole's
      /// current HoleID; any match means taken.
      /// </summary>
      private bool IsHoleIdUnique(C5.HashedArrayList<BaseNode> nodes, string holeId, List<DuplicateItem> duplicates = null)
      {
         holeId = holeId?.Trim();
         if (duplicates != null && duplicates.Any(x => string.Equals(x.NewId?.Trim(), holeId, StringComparison.OrdinalIgnoreCase)))
            return false;
         if (nodes != null && nodes.OfType<BaseHole>().Any(x => string.Equals(x.HoleID?.Trim(), holeId, StringComparison.OrdinalIgnoreCase)))
            return false;
         return true;
      }
   }
}
