/*
 * A modal dialog lists each resource from the blast context with a cost and unit in an editable
 * grid, and writes the edited costs back to the context when it closes with OK. LoadResources
 * builds _Values from the context, and the grid is bound to that list. Grid edits and schema loads
 * change the records in place and set the _DataEdited and _DataUpdated flags. On closing,
 * CheckSave offers to save unsaved schema changes before PostCosts runs. Schemas are read from
 * .rmcost or legacy .xml files and saved only as .rmcost.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.Utils;
using Calnoza.WinForms;
using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Forms;
using Galmevo.SPUground.Properties;
using Galmevo.RMLibrary;
using Galmevo.RMLibrary.Classes;
using System.IO;
using Calnoza.Utils.IO;
using System.Xml;
using QuateLio;
using SHOTPlus.Services;

namespace Galmevo.SPUground.Forms
{
	/// <summary>
	/// Edits the resource cost schema
	/// </summary>
	public partial class frmEditCostSchema : DevExpress.XtraEditors.XtraForm, IFormTranslationCheck
	{
		/// <summary>
		/// Edit the resource costs
		/// </summary>
		/// <param name="parent"></param>
		/// <returns></returns>
		public static bool Execute(IWin32Window parent)
		{
			// The form is disposed when the using block ends. True is returned on OK even when no
			// cost changed.
			using (frmEditCostSchema f = new frmEditCostSchema())
			{
				if (f.ShowDialog(parent) == DialogResult.OK)
				{
                    // _DataEdited is also set by loading a schema file, so opening a file alone
                    // marks the context modified.
                    if (f._DataEdited)
                    {
                        BlastContext.Context.SetModified();
                    }
                    return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Set by grid edits and cleared after a save or an open; it drives the save prompt in
		/// CheckSave.
		/// </summary>
		private bool _DataUpdated;
		/// <summary>
		/// Set by grid edits and file loads, and never cleared while the dialog is open; Execute
		/// reads it after the dialog closes.
		/// </summary>
		private bool _DataEdited;
		/// <summary>
		/// One record per grid row. ISResource entries that share a PackName get a single row.
		/// </summary>
		private List<RMResourceCostRecord> _Values = new List<RMResourceCostRecord>();
		/// <summary>
		/// Keyed by PackName, holding the first ISResource seen for each pack; used to skip later
		/// duplicates.
		/// </summary>
		private Dictionary<string, ISResource> _ISPackages = new Dictionary<string, ISResource>();
        private Calnoza.WinForms.UserInterfacePrefsMgr _UIPrefs;
        /// <summary>
        /// Set only by ShowTranslationView; Load and FormClosing then return early, so the grid
        /// stays empty and nothing is posted.
        /// </summary>
        private bool _TransCheck = false;

		/// <summary>
		/// Empty until a schema is opened or saved with Save As; the Save button is enabled only
		/// when it is non-empty.
		/// </summary>
		private string _SaveName = "";

        /// <summary>
        /// Constructor
        /// </summary>
		public frmEditCostSchema()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			_UIPrefs = new UserInterfacePrefsMgr(this);
		}

		#region Event Handlers

        private void frmEditCostSchema_Load(object sender, EventArgs e)
        {
            if (_TransCheck)
            {
                return;
            }

            _UIPrefs.RememberForm(UIPrefsFormResize.SizeLocation);

			LoadResources();
			// The list itself is bound, so later loads change its records and only need
			// RefreshDataSource.
			gridControl1.DataSource = _Values;
			UpdateEnableState();
        }

        private void frmEditCostSchema_Shown(object sender, EventArgs e)
        {
            AnalyticsService.Instance.TrackFormView(this);
        }

        private void frmEditCostSchema_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_TransCheck)
            {
                return;
            }

            // CheckSave returns false only when the user picks Cancel, which keeps the form open.
            // Costs are posted only after the prompt passes and the result is OK.
            e.Cancel = !CheckSave();
            if (!e.Cancel && this.DialogResult == DialogResult.OK)
            {
                PostCosts();
            }

            // This runs even when closing was cancelled.
            _UIPrefs.Save();
        }

        public int GetNumTranslationViews()
        {
            return 1;
        }

        public void ShowTranslationView(int view)
        {
            _TransCheck = true;
            Show();
        }
        #endregion

		/// <summary>
		/// The extension check ignores case, so "Costs.XML" goes to the legacy reader and any other
		/// extension goes to the .rmcost reader.
		/// </summary>
		private void LoadFile(string filename)
		{
			//legacy XML version
			if (Path.GetExtension(filename).ToLower() == ".xml")
			{
				LoadFileLegacy(filename);
			}
			else
			{
				LoadFileRMCost(filename);
			}
			// Set even when the file was missing or no record matched.
			_DataEdited = true;
			gridControl1.RefreshDataSource();
        }

		/// <summary>
		/// Load costs from a schema file
		/// </summary>
		/// <param name="filename">filename of the file</param>
		void LoadFileRMCost(string filename)
		{
			RMResourceCostMgr rm = RMResourceCostMgr.LoadFromFile(filename);
			if (rm == null)
			{
				return;
			}

			foreach (RMResourceCostRecord rec in rm.Records)
			{
				// Records whose resource ID is not in the current list are ignored. Only Cost is
				// copied; names and units stay as built from the context.
				int r = FindResource(rec.ResourceID);
				if (r != -1)
				{
					_Values[r].Cost = rec.Cost;
				}
			}
		}

		/// <summary>
		/// Load costs from a legacy schema file
		/// </summary>
		/// <param name="filename">filename of the file</param>
		void LoadFileLegacy(string filename)
		{
			// A missing file is a silent no-op.
			if (!File.Exists(filename))
			{
				return;
			}

			// open the document
			XmlDocument doc = new XmlDocument();
			// With no resolver, the loader does not fetch external DTDs or entities.
			doc.XmlResolver = null;
			using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
			{
				doc.Load(stream);
				stream.Close();
			}

			XmlElement root = doc.DocumentElement;
            
			// get all the values
			XmlNodeList nodes = XmlHelpers.GetList(root, "DATA");
			if (nodes != null)
			{
				foreach (XmlNode node in nodes)
				{
					// Each DATA element must carry a RESID attribute. XmlConvert parses the text
					// culture-independently, so "12.50" gives 12.5 in any locale.
					string rid = node.Attributes["RESID"].Value;
					double cost = XmlConvert.ToDouble(node.InnerText);
					int r = FindResource(rid);
					if (r != -1)
					{
						_Values[r].Cost = cost;
					}
				}
			}
		}

		void SaveFile(string filename)
		{
			RMResourceCostMgr rm = new RMResourceCostMgr();
			rm.Records.AddRange(_Values);
			rm.SaveToFile(filename);
		}

		[Obsolete]
		void SaveFileLegacy(string filename)
		{

			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			XmlElement root;

			if (File.Exists(filename))
			{
				using (FileStream stream = new FileStream(filename, FileMode.Open))
				{
					doc.Load(stream);
					stream.Close();
				}

				root = doc.DocumentElement;
			}
			else
			{
				//Setup the Root Element.
				root = XmlHelpers.CreateElement(doc, "RESOURCECOSTS", Namespaces.NONE);
				doc.AppendChild(root);
			}
			foreach (RMResourceCostRecord rec in _Values)
			{
				XmlNodeList nl = root.SelectNodes(string.Format("/RESOURCECOSTS/DATA[@RESID=\"{0}\"]", rec.ResourceID));
				if (nl.Count == 0)
				{
					XmlElement el = XmlHelpers.CreateElementWithText(doc, "DATA", Namespaces.NONE, rec.Cost, "f2");
					el.SetAttribute("RESID", rec.ResourceID);
					root.AppendChild(el);
				}
				else
				{
					//save
					nl[0].InnerText = rec.Cost.ToString("f2");
				}
			}

			using (XmlWriter writer = XmlWriter.Create(filename, XmlSettings()))
			{
				doc.WriteContentTo(writer);
				writer.Flush();
			}
		}

		/// <summary>
		/// Find a resource by its rid
		/// </summary>
		/// <param name="rid"></param>
		/// <returns></returns>
		int FindResource(string rid)
		{
			// Linear search that returns the first matching index, or -1, which callers skip.
			for (int r = 0; r < _Values.Count; r++)
			{
				RMResourceCostRecord rec = _Values[r];
				if (rec.ResourceID == rid)
				{
					return r;
				}
			}
			return -1;
		}

		/// <summary>
		/// Post the values to the blast context
		/// </summary>
		void PostCosts()
		{
			foreach (RMResourceCostRecord rec in _Values)
			{
				BaseResource br = rec.Resource;
				double cost = rec.Cost;
				// A pack row stands for every ISResource with that PackName, so its cost goes to
				// each of them in the context. Other rows set the cost on their own resource only.
				if (br is ISResource)
				{
					foreach (BaseResource hd in Galmevo.CommonDesign.BlastContext.Context.Resources)
					{
						if (hd is ISResource)
						{						
							ISResource hole = (hd as ISResource);
							if (hole.PackName == (br as ISResource).PackName)
							{
								hole.Cost = cost;
							}
						}
					}
				}
				else
				{
					br.Cost = cost;
				}
			}
		}


		void LoadResources()
		{
			// An empty currency symbol falls back to "$".
			string sym = UnitsMgr.CurrencySymbol;
			if (sym == "")
			{
				sym = "$";
			}
			// Both collections are cleared so repeated calls don't add rows twice.
			_Values.Clear();
			_ISPackages.Clear();
			string n;
			string unit;
			foreach (BaseResource br in BlastContext.Context.Resources)
			{
				if (br is ExplResource)
				{
					ExplResource ce = (br as ExplResource);
					// Primers are labelled by pack name and priced per item.
					if (ce.Primer)
					{
						//primer
						n = ce.PackName;
						unit = sym + "/" + strResources.stItem;
					}
					else
					{
						// For example, pack P with density 1.2, diameter 75 and length 500 gives
						// "P, 1.20, 75x500", priced per item. A bulk product N gives "N, 1.20",
						// priced per weight unit.
						if (ce.Packaged)
						{
							//packaged
							n = string.Format("{0}, {1:f2}, {2:f0}x{3:f0}", ce.PackName, ce.Density, ce.PackDiam, ce.PackLen);
						}
						else
						{
							//bulk
							n = string.Format("{0}, {1:f2}", ce.Name, ce.Density);
						}

						if (ce.Packaged)
						{
							unit = sym + "/" + strResources.stItem;
						}
						else
						{
							unit = sym + "/" + UnitsMgr.UnitStr(UnitType.Weight);
						}
					}
				}
				else if (br is ISResource)
				{
					ISResource hole = (br as ISResource);
					n = hole.PackName;
					//check if already added
					if (_ISPackages.ContainsKey(hole.PackName))
					{
						// Later members of an already listed pack are skipped, so the row shows
						// the first member's cost.
						continue;
					}
					else
					{
						_ISPackages.Add(hole.PackName, hole);
					}
					// Tie types 8 and 5 are priced per length unit; all others per item.
					if (hole.TieType == 8 || hole.TieType == 5)
					{
						unit = sym + "/" + UnitsMgr.UnitStr(UnitType.Length);
					}
					else 
					{
						unit = sym + "/" + strResources.stItem;
					}
				}
				else if (br is DrillResource)
				{
					DrillResource d = (br as DrillResource);
					// For example, drill D with diameter 89 gives "D, 89.0", priced per length
					// unit.
					n = string.Format("{0}, {1:f1}", d.Name, d.Diameter);
					unit = sym + "/" + UnitsMgr.UnitStr(UnitType.Length);
				}
				else
				{
					n = br.Name;
					unit = "";
				}
				// The record keeps a reference to br, which PostCosts uses to write the cost back.
				_Values.Add(new RMResourceCostRecord(br.GetRID(), n, br.Cost, unit, br));
			}
		}

		void UpdateEnableState()
		{
			btnSaveScheme.Enabled = (_SaveName != "");
		}

		bool CheckSave()
		{
			if (_DataUpdated)
			{
				// Yes saves, using Save As when no name is set; No discards the changes; Cancel
				// returns false.
				DialogResult res = DevExpress.XtraEditors.XtraMessageBox.Show(strResources.stConfirmSave, strResources.stConfirmation, MessageBoxButtons.YesNoCancel);
				if (res == DialogResult.Yes)
				{
					if (this._SaveName == "")
					{
						// CheckSave returns true whether or not this Save As dialog is confirmed.
						btnSaveAsScheme_Click(null, new EventArgs());
					}
					else
					{
						btnSaveScheme_Click(null, new EventArgs());
					}
					return true;
				}
				if (res == DialogResult.No)
				{
					return true;
				}
				return false;
			}
			return true;
		}

		#region Button Event Handlers

		private void btnOpenScheme_Click(object sender, EventArgs e)
		{
			// Unsaved changes are offered for saving first; choosing Cancel aborts the open.
			if (!CheckSave())
			{
				return;
			}
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				// The dialog starts in the CostTemplates app data folder and accepts both file
				// formats.
				dlg.InitialDirectory = Calnoza.WinForms.AppUtils.GetAppDataSubfolder("CostTemplates");
				dlg.Filter = Utilities.BuildFilter(RMLibrary.Properties.StrResources.stCostSchemaFiles, "*.rmcost", "*.xml");
				dlg.DefaultExt = "rmcost";
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					LoadFile(dlg.FileName);
					//check we get the file name right
					if (Path.GetExtension(dlg.FileName).ToLower() == ".rmcost")
					{
						_SaveName = dlg.FileName;
					}
					else
					{
						// A legacy file gets a .rmcost save name beside it, such as a.xml to
						// a.rmcost, so Save writes the new format without overwriting the .xml.
						_SaveName = Path.ChangeExtension(dlg.FileName, ".rmcost");
					}
					// Loaded values count as saved, but as edited so that OK posts them to the
					// context.
					_DataUpdated = false;
					_DataEdited = true;
				}
			}
			UpdateEnableState();
		}

		private void btnSaveScheme_Click(object sender, EventArgs e)
		{
			SaveFile(_SaveName);
			_DataUpdated = false;
			UpdateEnableState();
		}

		private void btnSaveAsScheme_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.InitialDirectory = Calnoza.WinForms.AppUtils.GetAppDataSubfolder("CostTemplates");
				dlg.Filter = Utilities.BuildFilter(RMLibrary.Properties.StrResources.stCostSchemaFiles, "*.rmcost");
				dlg.DefaultExt = "rmcost";
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					_SaveName = dlg.FileName;
					if (File.Exists(_SaveName))
					{
						// Any existing file is removed first, so SaveFile writes a fresh file.
						File.Delete(_SaveName);
					}
					SaveFile(_SaveName);
					_DataUpdated = false;
				}
			}
			UpdateEnableState();
		}

		#endregion

		#region Helpers

		protected static XmlWriterSettings XmlSettings()
		{
			//The only difference in XmlWriterSettings
			//is the addition of Indent.
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			return settings;
		}

		#endregion

		private void gridView1_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		{
			// Only the Cost column is editable, so any change here is a cost edit; it sets both
			// flags.
			this._DataEdited = true;
			this._DataUpdated = true;
		}
	}
}
