using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Calnoza.Utils;
using Calnoza.WinForms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Imports.Text;
using Galmevo.SPUground.Properties;
using QuateLio;

namespace Galmevo.SPUground.Imports
{
	/// <summary>
	/// Dialog box for importing text data.
	/// </summary>
	public partial class frmTextImportDialog : XtraForm, IFormTranslationCheck {

		private const int NUM_DESIGN_DECKS = 6;

		private int ROWS_TO_SHOW_IN_GRID = 200;

		private SPTextImporter				_Importer;
		private SPUGBlast					_Project;
		private DataTable					_DataTable = new DataTable( );
		private SPTextImporterFieldType[]	_Fields = new SPTextImporterFieldType[0];
		private ImportMode					_ImportMode;
		private SPTextImporterFieldConverter	_FieldConverter = new SPTextImporterFieldConverter();
		private readonly ExplosivesLookupMgr _ExplosivesLookupMgr = new ExplosivesLookupMgr();

		private EVPolyline					_PolylineResult;
		private List<T3DVector>				_PointsResult;
		private string						_InputFileFilter = "";
		private string						_InputFileFilename = "";

		private UserInterfacePrefsMgr		_UIPrefs;

		private List<string> disabledItems = new List<string>();

		private bool _Loading = true;

		/// <summary>
		/// What the dialog imports.
		/// </summary>
		private enum ImportMode {
			All = 0,
			Points = 1,
			Polyline = 2,
			LineAndPoints = 3,
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public frmTextImportDialog() {
			InitializeComponent();
			_UIPrefs = new UserInterfacePrefsMgr( this );
			_InputFileFilter = strResources.stFilterTextFiles + " (*.txt,*.csv,...)|*.txt;*.csv;*.grd;*.pac;*.sgr;*.trm|" + strResources.stAllFiles + " (*.*)|*.*";
		}

		/// <summary>
		/// Executes the import into the given blast.
		/// </summary>
		/// <param name="owner">An IWin32Window that represents the owner of the modal dialog box.</param>
		/// <param name="blast">Blast to import to.</param>
		/// <returns>True if successful, false otherwise</returns>
		public static bool Execute( IWin32Window owner, SPUGBlast blast ) {
			using( frmTextImportDialog frm = new frmTextImportDialog() ) {
				frm._Project = blast;
				// Show dialog and grab new text if successful
				if( frm.ShowDialog( owner ) == DialogResult.OK ) {
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Executes the polyline or points import.
		/// </summary>
		/// <param name="owner">An IWin32Window that represents the owner of the modal dialog box.</param>
		/// <param name="polyline">Polyline.</param>
		/// <param name="points">Points.</param>
		/// <returns>True if successful, false otherwise</returns>
		public static bool Execute( IWin32Window owner, out EVPolyline polyline, out List<T3DVector> points ) {
			using( frmTextImportDialog frm = new frmTextImportDialog() ) {
				frm._ImportMode = ImportMode.LineAndPoints;
				// Show dialog and grab new text if successful
				if( frm.ShowDialog( owner ) == DialogResult.OK ) {
					polyline = new EVPolyline();
					if( frm._PolylineResult != null ) polyline.CoordsList.AddRange( frm._PolylineResult.CoordsList );
					points = new List<T3DVector>();
					if( frm._PointsResult != null ) points.AddRange( frm._PointsResult );
					return true;
				} else {
					polyline = null;
					points = null;
					return false;
				}
			}
		}

		/// <summary>
		/// Executes the polyline import with the given filters.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="fileFilter">The file filter.</param>
		/// <param name="polyline">The polyline.</param>
		/// <returns>True if successful, false otherwise</returns>
		public static bool Execute( IWin32Window owner, string fileFilter, out EVPolyline polyline ) {
			using( frmTextImportDialog frm = new frmTextImportDialog() ) {
				frm._InputFileFilter = fileFilter;
				frm._ImportMode = ImportMode.Polyline;
				// Show dialog and grab new text if successful
				if( frm.ShowDialog( owner ) == DialogResult.OK ) {
					polyline = new EVPolyline();
					if( frm._PolylineResult != null ) polyline.CoordsList.AddRange( frm._PolylineResult.CoordsList );
					return true;
				}
				polyline = null;
				return false;
			}
		}

		/// <summary>
		/// Executes the points import with the given filters.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="fileFilter">The file filter.</param>
		/// <param name="points">The points.</param>
		/// <returns>True if successful, false otherwise</returns>
		public static bool Execute( IWin32Window owner, string fileFilter, out List<T3DVector> points ) {
			using( frmTextImportDialog frm = new frmTextImportDialog() ) {
				frm._InputFileFilter = fileFilter;
				frm._ImportMode = ImportMode.Points;
				// Show dialog and grab new text if successful
				if( frm.ShowDialog( owner ) == DialogResult.OK ) {
					points = new List<T3DVector>();
					if( frm._PointsResult != null ) points.AddRange( frm._PointsResult );
					return true;
				}
				points = null;
				return false;
			}
		}
		
		/// <summary>
		/// Executes the import with the given file wih prompts.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="filename">The filename.</param>
		/// <param name="points">The points.</param>
		/// <returns>True if successful, false otherwise</returns>
		public static bool ExecuteFile( IWin32Window owner, string filename, out List<T3DVector> points ) {
			using( frmTextImportDialog frm = new frmTextImportDialog() ) {
				frm._InputFileFilename = filename;
				frm._ImportMode = ImportMode.Points;
				// Show dialog and grab new text if successful
				if( frm.ShowDialog( owner ) == DialogResult.OK ) {
					points = new List<T3DVector>();
					if( frm._PointsResult != null ) points.AddRange( frm._PointsResult );
					return true;
				}
				points = null;
				return false;
			}
		}

		#region Private methods

		/// <summary>
		/// Updates the state of the enabled objects.
		/// </summary>
		private void UpdateEnableState() {
			bool haveImporter = _Importer != null;
			// Index 1 is taken as the polyline import type, and only then can existing holes be
			// updated.
			bool isPolyline = this.comboImportType.SelectedIndex == 1;
			bool hasPoint = isPolyline && haveImporter;

			btnImport.Enabled = haveImporter && File.Exists( editFilename.Text );
			btnExplosivesLookup.Enabled = haveImporter && File.Exists( editFilename.Text );

			comboImportType.Enabled = haveImporter && ( _ImportMode == ImportMode.All || _ImportMode == ImportMode.LineAndPoints );
			cbxDelimiter.Enabled = haveImporter;
			cbxThousands.Enabled = haveImporter;
			cbxDecimal.Enabled = haveImporter;
			groupControlHeader.Enabled = haveImporter;
			groupControlData.Enabled = haveImporter;
			btnLoadTemplate.Enabled = haveImporter;
			btnSave.Enabled = haveImporter;
			chkUpdate.Enabled = hasPoint;

			// Index 2 is taken as the points type; import-as-group is forced off and disabled once
			// a Tag column is mapped.
			bool isTag = comboImportType.SelectedIndex == 2;
			chkImportAsGroup.Visible = isTag;
			if( isTag ) {
				if( FieldSelected( SPTextImporterFieldType.Tag ) )
					chkImportAsGroup.Checked = false;
				chkImportAsGroup.Enabled = !FieldSelected( SPTextImporterFieldType.Tag );
			}
		}

		/// <summary>
		/// Updates the available field list based on the import options
		/// </summary>
		private void BuildAvailableFields() {
			int filter = 0;

			if( chkCommonGroup.Checked ) {
				filter = 1;
			}
			else if( chkInitiationGroup.Checked ) {
				filter = 2;
			}
			else if( chkDesignLoadGroup.Checked ) {
				filter = 3;
			}
			
			treeviewFields.BeginUpdate();
			treeviewFields.ClearNodes();

			// Filter out the fields we've already imported
			foreach( SPTextImporterFieldType fieldType in SPTextImporter.AvailableFields( (SPTextImporter.ImportType)comboImportType.SelectedIndex, filter ) ) {
				var children = SPTextImporter.fieldList( fieldType );
				if( FieldSelected( fieldType ) )
					continue;
				// A parent with children is listed only while at least one child is still
				// unmapped, and already-mapped children are left out.
				if( children.Length == 0 || SPTextImporter.fieldList( fieldType ).Any( x => !FieldSelected( x ) ) ) {
					string display = _FieldConverter.Display( fieldType );
					TreeListNode parentNode = treeviewFields.Nodes.Add( display, fieldType.ToString() );
					foreach( SPTextImporterFieldType ft in SPTextImporter.fieldList( fieldType ) )
						if( !FieldSelected( ft ) ) {
							string childDisplay = _FieldConverter.Display( ft );
							TreeListNode node = parentNode.Nodes.Add( childDisplay, ft.ToString() );
						}
				}
			}
			treeviewFields.ExpandAll();
			treeviewFields.EndUpdate();
		}

		/// <summary>
		/// Updates the column details.
		/// </summary>
		/// <param name="col">The col.</param>
		/// <param name="i">The index.</param>
		private void UpdateColumnDetails( GridColumn col, int i ) {
			if( _Fields[i] == SPTextImporterFieldType.None ) {
				col.Caption = "?";
				col.ToolTip = "";
			} else {
				col.Caption = _FieldConverter.Display( _Fields[i] );
				col.ToolTip = strResources.stImportClearColumnHint;
			}
			col.FieldName = "col" + i.ToString();
			col.Visible = true;
			col.VisibleIndex = i;
		}

		/// <summary>
		/// Sets the grid up.
		/// </summary>
		/// <param name="numCols">The number cols.</param>
		private void SetupGrid( int numCols ) {
			// Array.Resize keeps the existing mappings for surviving columns, so changing the
			// delimiter or header lines does not clear the earlier mapping; extra columns start as
			// None.
			Array.Resize( ref _Fields, numCols );

			// Reset datasource
			_DataTable.Columns.Clear();
			for( int i = 0; i < numCols; i++ ) {
				DataColumn col = new DataColumn( "col" + i.ToString(), Type.GetType( "System.String" ) ) { Caption = "col" + i.ToString() };
				_DataTable.Columns.Add( col );
			}

			// Update columns
			gridViewData.BeginUpdate();
			for( int i = 0; i < numCols; i++ ) {
				// Existing grid columns are reused and only missing ones added; when the new count
				// is smaller, the extra columns are removed below.
				if( i < gridViewData.Columns.Count ) {
					UpdateColumnDetails( gridViewData.Columns[i], i );
				}
				else {
					GridColumn col = new GridColumn();
					UpdateColumnDetails( col, i );
					col.Width = 55;
					gridViewData.Columns.Add( col );
				}
			}
			while( gridViewData.Columns.Count > numCols ) {
				gridViewData.Columns.RemoveAt( gridViewData.Columns.Count - 1 );
			}
			gridViewData.EndUpdate();
		}
		
		/// <summary>
		/// Copy in sample rows to datatable.
		/// </summary>
		private void AddSampleData() {
			// At most ROWS_TO_SHOW_IN_GRID rows are copied for preview; the whole file is still
			// parsed by the importer.
			int rows = Math.Min( ROWS_TO_SHOW_IN_GRID, _Importer.MaxRows );
			_DataTable.Rows.Clear();
			for( int row = 0; row < rows; row++ ) {
				DataRow dataRow = _DataTable.NewRow();
				for( int col = 0; col < _Importer.MaxColumns; col++ ) {
					// Columns are filled by position; this assumes SetupGrid was just called with
					// the same MaxColumns.
					dataRow[col] = _Importer.Cell( row, col );
				}
				_DataTable.Rows.Add( dataRow );
			}
		}

		/// <summary>
		/// Shows the format in the display.
		/// </summary>
		/// <param name="format">The format.</param>
		private void ShowFormat( SPTextImporterFormat format ) {
			comboImportType.SelectedIndex = (int)format.ImportType;
			switch( format.GroupingChar ) {
				case ",":
					cbxThousands.SelectedIndex = 1;
					break;
				case ".":
					cbxThousands.SelectedIndex = 2;
					break;
				default:
					cbxThousands.SelectedIndex = 0;
					break;
			}
			switch( format.DecimalPlace ) {
				case ",":
					cbxDecimal.SelectedIndex = 1;
					break;
				default:
					cbxDecimal.SelectedIndex = 0;
					break;
			}
			switch( format.Delimiter ) {
				case ".":
					cbxDelimiter.SelectedIndex = 1;
					break;
				case " ":
					cbxDelimiter.SelectedIndex = 2;
					break;
				case "\t":
					cbxDelimiter.SelectedIndex = 3;
					break;
				case "|":
					cbxDelimiter.SelectedIndex = 4;
					break;
				case ";":
					cbxDelimiter.SelectedIndex = 5;
					break;
				case ":":
					cbxDelimiter.SelectedIndex = 6;
					break;
				case "/":
					cbxDelimiter.SelectedIndex = 7;
					break;
				default:
					cbxDelimiter.SelectedIndex = 0;
					break;
			}
			spinHeaderLines.Value = format.HeaderLines;
			for( int f = 0; f < format.FieldCount; f++ ) {
				// A template may describe more fields than the current file has columns; the extra
				// fields are ignored.
				if( f < _Fields.Length ) {
					_Fields[f] = _FieldConverter.ToField( format.DisplayField( f ) );
				}
				if( f < gridViewData.Columns.Count ) {
					gridViewData.Columns[f].Caption = _FieldConverter.Display( _Fields[f] );
				}
			}
		}

		/// <summary>
		/// Gets the format.
		/// </summary>
		/// <returns>Format</returns>
		private SPTextImporterFormat GetFormat() {
			string delimiter;
			string groupingChar;
			string decimalPlace;
			switch( cbxThousands.SelectedIndex ) {
				case 1:
					groupingChar = ","; break;
				case 2:
					groupingChar = "."; break;
				default:
					// An empty grouping character means no thousands separator; index 0 and any
					// unknown value both map to it.
					groupingChar = ""; break;
			}
			switch( cbxDecimal.SelectedIndex ) {
				case 1:
					decimalPlace = ","; break;
				default:
					decimalPlace = "."; break;
			}
			switch( cbxDelimiter.SelectedIndex ) {
				case 1:
					delimiter = "."; break;
				case 2:
					delimiter = " "; break;
				case 3:
					delimiter = "\t"; break;
				case 4:
					delimiter = "|"; break;
				case 5:
					delimiter = ";"; break;
				case 6:
					delimiter = ":"; break;
				case 7:
					delimiter = "/"; break;
				// Index 0 and any unknown index fall back to a comma, matching the default branch
				// in ShowFormat.
				default:
					delimiter = ","; break;
			}
			// _Fields is passed by reference, so later edits to the mapping may show through the
			// returned format.
			return new SPTextImporterFormat( (SPTextImporter.ImportType)comboImportType.SelectedIndex, delimiter, decimalPlace, groupingChar, Convert.ToInt32( spinHeaderLines.Value ), _Fields );
		}

		/// <summary>
		/// Shows the data.
		/// </summary>
		private void ShowData() {
			// Re-parses the file with the current settings, then rebuilds the columns and the
			// sample rows in that order, because AddSampleData fills columns by position.
			_Importer.Parse( GetFormat() );
			memoHeader.Lines = _Importer.FileHeader;
			SetupGrid( _Importer.MaxColumns );
			AddSampleData();
			gridData.RefreshDataSource();
		}

		/// <summary>
		/// Determines if the specified field is in the _Fields array
		/// </summary>
		/// <param name="candidate">The candidate.</param>
		/// <returns>
		///   <c>true</c> if selected; otherwise, <c>false</c>.
		/// </returns>
		private bool FieldSelected( SPTextImporterFieldType candidate ) {
			return _Fields.Any( x => x == candidate );
		}

		/// <summary>
		/// Determines if dragged data is dropped on grid data.
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
		/// <returns>
		/// 	<c>true</c> if [can drag drop on grid data] [the specified e]; otherwise, <c>false</c>.
		/// </returns>
		private bool CanDragDropOnGridData( DragEventArgs e ) {
			GridColumn cursorCol = this.GetGridDataColumnUnderMouseCursor( e );
			bool canDrop = cursorCol != null;
			return canDrop;
		}

		/// <summary>
		/// Gets the grid column under mouse cursor.
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
		/// <returns>The grid column under mouse cursor</returns>
		private GridColumn GetGridDataColumnUnderMouseCursor( DragEventArgs e ) {
			GridColumn result = null;

			// The mouse cursor is not aligned with the column header.
			Point clientPoint = gridData.PointToClient( new Point( e.X, e.Y ) );
			GridHitInfo info = gridViewData.CalcHitInfo( clientPoint );

			if( info.Column != null ) {
				if( info.InColumnPanel ) {
					result = info.Column;
				}
				else if( info.InDataRow ) {
					GridViewInfo vi = (GridViewInfo)gridViewData.GetViewInfo();

					Rectangle colBounds = vi.ColumnsInfo[info.Column].Bounds;
					int colLeft = colBounds.Left;
					int colRight = colBounds.Right;
					// Min and Max throw on an empty sequence; this relies on InDataRow being true
					// only when at least one row is shown.
					int rowTop = vi.RowsInfo.Select( r => r.Bounds.Top ).Min();
					int rowBottom = vi.RowsInfo.Select( r => r.Bounds.Bottom ).Max();
					Rectangle colDataBounds = new Rectangle( new Point( colBounds.X, rowTop ), new Size( colRight - colLeft, rowBottom - rowTop ) );

					if( colDataBounds.Contains( clientPoint ) ) {
						result = info.Column;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Checks current imported data has all required fields.
		/// </summary>
		/// <param name="errorMsg">The error message.</param>
		/// <returns></returns>
		private bool Validate(out string errorMsg )
		{
			if(comboImportType.SelectedIndex < 0)
			{
				errorMsg = strResources.stImportValidateNoType;
				return false;
			}

			var format = GetFormat();
			// When any explosive field is mapped, every explosive name found in the file must have
			// a lookup entry before import is allowed.
			if( format.HasField( SPTextImporterFieldType.Explosive ) || format.HasAnyField( SPTextImporter.EXPLOSIVES_FIELDS ) ) {
				if( !_ExplosivesLookupMgr.HasAllLookups( GetExplosives() ) ) {
					errorMsg = strResources.stImportExplosivesLookupNotSet;
					return false;
				}
			}

			errorMsg = "";
			return true;
		}

		/// <summary>
		/// Determine if data fields are present if Loading Design data.
		/// </summary>
		/// <returns>True if fully populated, false otherwise.</returns>
		private bool LoadingDesignDataValidate() {
			SPTextImporterFormat format = GetFormat();

			// Counts the consecutive design decks that have a product column
			int GetNumDesignDecks() {
				// Stops at the first deck without a product column, so decks 1, 2 and 4
				// mapped gives a count of 2 and deck 4 is then caught by the second loop below.
				int numDecks = 0;
				for( ; numDecks < NUM_DESIGN_DECKS; numDecks++ ) {
					// Design-deck field types are assumed to be laid out consecutively in the
					// enum, one per deck, so deck n is DesignDeckProduct1 + n; reordering the enum
					// would silently break this lookup.
					SPTextImporterFieldType deckType = (SPTextImporterFieldType)( (int)SPTextImporterFieldType.DesignDeckProduct1 + numDecks );
					if( !format.HasField( deckType ) ) break;
				}
				return numDecks;
			}

			// A format with no design deck fields at all passes; only a partial or gapped set of
			// decks fails.
			if( format.HasAnyField( SPTextImporter.DECK_DESIGN_FIELDS ) ) {
				for( int i = 0; i < GetNumDesignDecks(); i++ ) {
					SPTextImporterFieldType deckType = (SPTextImporterFieldType)( (int)SPTextImporterFieldType.DesignDeckProduct1 + i );
					if( !format.HasField( deckType ) ) return false;

					// Check at least one length is present
					if( !format.HasField( (SPTextImporterFieldType)( (int)SPTextImporterFieldType.DesignDeckLength1 + i ) ) &&
						!format.HasField( (SPTextImporterFieldType)( (int)SPTextImporterFieldType.DesignDeckQty1 + i ) ) &&
						!format.HasField( (SPTextImporterFieldType)( (int)SPTextImporterFieldType.DesignDeckHorizon1 + i ) ) &&
						!format.HasField( (SPTextImporterFieldType)( (int)SPTextImporterFieldType.DesignDeckWeight1 + i ) ) )
						return false;
				}
				// Make sure none of the other decks are present
				for( int i = GetNumDesignDecks(); i < NUM_DESIGN_DECKS; i++ ) {
					SPTextImporterFieldType deckType = (SPTextImporterFieldType)( (int)SPTextImporterFieldType.DesignDeckProduct1 + i );
					if( format.HasField( deckType ) ||
						format.HasField( (SPTextImporterFieldType)( (int)SPTextImporterFieldType.DesignDeckLength1 + i ) ) ||
						format.HasField( (SPTextImporterFieldType)( (int)SPTextImporterFieldType.DesignDeckQty1 + i ) ) ||
						format.HasField( (SPTextImporterFieldType)( (int)SPTextImporterFieldType.DesignDeckHorizon1 + i ) ) ||
						format.HasField( (SPTextImporterFieldType)( (int)SPTextImporterFieldType.DesignDeckWeight1 + i ) ) )
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Shows the column index in the spreadsheet view.
		/// </summary>
		/// <param name="index">The index.</param>
		private void ShowColumn( int index ) {
			// Focuses the column after the given index when there is one, otherwise the given
			// column itself.
			if( index + 1 < gridViewData.Columns.Count ) index++;
			gridViewData.FocusedColumn = gridViewData.Columns[index];
		}

		#endregion
		 
		#region IFormTranslationCheck Members
		public int GetNumTranslationViews() {
			return 1;
		}

		public void ShowTranslationView( int view ) {
			// Calls the form's own method, since a call through the interface would recurse into
			// this member.
			this.Show(); // use the real show to prevent infinite recursion
		}

		void IFormTranslationCheck.Hide() {
			this.Hide();  // use the real hide to prevent infinite recursion
		}

		void IFormTranslationCheck.Close() {
			this.Close(); // use the real close to prevent infinite recursion
		}

		Point IFormTranslationCheck.Location {
			get { return this.Location; }
			set { this.Location = value; }
		}
		#endregion

		#region Event handlers

		/// <summary>
		/// Handles the Load event of the frmTextImportDialog control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void frmTextImportDialog_Load( object sender, EventArgs e ) {
			_UIPrefs.RememberForm( UIPrefsFormResize.Both );
		}

		/// <summary>
		/// Handles the Shown event of the frmTextImportDialog control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void frmTextImportDialog_Shown( object sender, EventArgs e ) {

			SHOTPlus.Services.AnalyticsService.Instance.TrackFormView( this );

			comboImportType.Properties.Items.AddRange( SPTextImporter.ImportTypes() );
			switch( _ImportMode ) {
				case ImportMode.All:
					// Index values follow the order of SPTextImporter.ImportTypes and are cast
					// straight to SPTextImporter.ImportType, so the combo items must stay in that
					// order.
					comboImportType.SelectedIndex = 1;
					break;
				case ImportMode.Points:
					comboImportType.SelectedIndex = 2;
					comboImportType.Enabled = false;
					break;
				case ImportMode.Polyline:
					comboImportType.SelectedIndex = 0;
					comboImportType.Enabled = false;
					break;
				case ImportMode.LineAndPoints:
					comboImportType.SelectedIndex = 0;
					// In line-and-points mode the blast-hole entry is shown greyed and cannot be
					// chosen; comboImportType_EditValueChanging cancels the selection.
					disabledItems.Add( strResources.stImportBlastholes );
					break;
			}

			chkUpdate.Checked = AppUtils.UserData.asBool( "TextImport/AllowUpdateImportHoles", true );
			gridData.DataSource = _DataTable;

			// Cleared before the file is loaded so the ShowData calls triggered by the combo boxes
			// and spin edit are no longer suppressed.
			_Loading = false;

			// Load from filename
			if( _InputFileFilename != "" ) {
				editFilename.Text = _InputFileFilename;
				editFilename.Enabled = false;
				try {
					// File.OpenRead throws rather than returning null, so any failure lands in the
					// catch and leaves _Importer null, which disables the import controls.
					if( File.OpenRead( _InputFileFilename ) is Stream stream ) {
						_Importer = new SPTextImporter( _Project, stream, _ExplosivesLookupMgr );
						ShowData();
						stream.Close();
					}
				}
				catch( Exception x ) {
					XtraMessageBox.Show( strResources.stFileAccessError + x.Message );
					_Importer = null;
				}
			}

			UpdateEnableState();
		}

		/// <summary>
		/// Handles the Click event of the btnLoadTemplate control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void btnLoadTemplate_Click( object sender, EventArgs e ) {
			using( OpenFileDialog ofd = new OpenFileDialog() ) {
				ofd.InitialDirectory = AppUtils.GetAppDataSubfolder( "Templates" );
				ofd.Filter = Utilities.BuildFilterAllFiles( strResources.stFilterTemplateFiles, "*.spm" );
				if( ofd.ShowDialog() == DialogResult.OK ) {
					// The extension compare is case-sensitive, so a file ending in ".SPM" is
					// turned away.
					if( Path.GetExtension( ofd.FileName ) != ".spm" ) {
						MessageBoxEnh.Show( String.Format( strResources.stFileIsNotType, "spm" ) );
						return;
					}
					if( ofd.OpenFile() is Stream stream ) {
						try {
							SPTextImporterFormat format = SPTextImporterFormat.Load( stream );
							ShowFormat( format );
							// The lookup is restored before ShowData so the re-parse sees the
							// template's explosive mappings.
							_ExplosivesLookupMgr.ExplosivesLookupString = format.StreamableExplosivesLookup;
							ShowData();
							BuildAvailableFields();
						}
						finally {
							stream.Close();
						}
					}
					UpdateEnableState();
				}
			}
		}

		/// <summary>
		/// Handles the Click event of the btnSave control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void btnSave_Click( object sender, EventArgs e ) {
			using( SaveFileDialog sfd = new SaveFileDialog() ) {
				sfd.DefaultExt = "spm";
				sfd.Filter = Utilities.BuildFilterAllFiles( strResources.stFilterTemplateFiles, "*.spm" );
				sfd.InitialDirectory = AppUtils.GetAppDataSubfolder( "Templates" );

				if( sfd.ShowDialog() == DialogResult.OK ) {
					Stream stream;
					if( ( stream = sfd.OpenFile() ) != null ) {
						try {
							var format = GetFormat();
							format.StreamableExplosivesLookup = _ExplosivesLookupMgr.ExplosivesLookupString;
							format.Save( stream );
						}
						finally {
							stream.Close();
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles the FormClosing event of the frmTextImportDialog control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.FormClosingEventArgs"/> instance containing the event data.</param>
		private void frmTextImportDialog_FormClosing( object sender, FormClosingEventArgs e ) {
			_UIPrefs.Save();
			AppUtils.UserData.SetValue( "TextImport/AllowUpdateImportHoles", chkUpdate.Checked );
		}

		/// <summary>
		/// Handles the DragEnter event of the gridData control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
		private void gridData_DragEnter( object sender, DragEventArgs e ) {
			e.Effect = e.Data?.GetDataPresent( DataFormats.StringFormat ) == true && CanDragDropOnGridData( e )
				? DragDropEffects.Copy
				: DragDropEffects.None;
		}

		/// <summary>
		/// Handles the DragDrop event of the gridData control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
		private void gridData_DragDrop( object sender, DragEventArgs e ) {

			string droppedFields = e.Data.GetData( DataFormats.StringFormat, true )?.ToString();
			GridColumn cursorCol = this.GetGridDataColumnUnderMouseCursor( e );

			if( !String.IsNullOrWhiteSpace( droppedFields ) && cursorCol != null ) {
				// A dropped heading carries its child fields as a comma-joined list built in
				// treeviewFields_MouseDown; they fill the target column and the columns to its
				// right.
				string[] fields = droppedFields.Split( new[] { ',' } );
				int i = cursorCol.ColumnHandle;
				foreach( string field in fields ) {
					// ColumnHandle is used as the _Fields index; this holds because SetupGrid adds
					// columns in order with VisibleIndex equal to their position and moving is
					// disabled.
					_Fields[i] = this._FieldConverter.ToField( field );
					// Fields beyond the last column are dropped rather than indexing past the end
					// of _Fields.
					if( i == _Fields.Length - 1 ) break;
					i++;
				}
				ShowData();
				gridViewData.FocusedColumn = cursorCol;
			}

			UpdateEnableState();
		}

		/// <summary>
		/// Handles the DragOver event of the gridData control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
		private void gridData_DragOver( object sender, DragEventArgs e ) {
			e.Effect = e.Data?.GetDataPresent( DataFormats.StringFormat ) == true && CanDragDropOnGridData( e )
				? DragDropEffects.Copy
				: DragDropEffects.None;
		}

		/// <summary>
		/// Handles the EditValueChanged event of the spinHeaderLines control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void spinHeaderLines_EditValueChanged( object sender, EventArgs e ) {
			if( !_Loading ) ShowData();
		}

		/// <summary>
		/// Handles the SelectedIndexChanged event of the comboImportType control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void comboImportType_SelectedIndexChanged( object sender, EventArgs e ) {
			BuildAvailableFields();

			if( !_Loading ) {
				ShowData();
				UpdateEnableState();
			}
		}

		/// <summary>
		/// Handles the SelectedIndexChanged event of the comboDelimiter control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void comboDelimiter_SelectedIndexChanged( object sender, EventArgs e ) {
			if( !_Loading ) ShowData();
		}

		/// <summary>
		/// Handles the Click event of the btnImport control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void btnImport_Click( object sender, EventArgs e ) {
			_Importer.AllowUpdate = chkUpdate.Checked;
			if( !LoadingDesignDataValidate() ) {
				if( XtraMessageBox.Show( strResources.stImportTextMissingLoadingDataFields, strResources.stConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Warning ) == DialogResult.No ) {
					// Cancels the close that btnImport's DialogResult OK would otherwise cause,
					// leaving the user in the dialog to fix the mapping.
					this.DialogResult = System.Windows.Forms.DialogResult.None;
					return;
				}
			}
			if( !this.Validate( out string errorMsg ) ) {
				MessageBoxEnh.Show( errorMsg );
				this.DialogResult = System.Windows.Forms.DialogResult.None;
				return;
			}
			if( !_Importer.Validate( out errorMsg ) ) {
				MessageBoxEnh.Show( errorMsg );
				this.DialogResult = System.Windows.Forms.DialogResult.None;
				return;
			}
			switch( _ImportMode ) {
				case ImportMode.All:
					// The design check is run again here so the importer is told whether deck data
					// is complete; the user may have chosen to continue past the warning above.
					if( !_Importer.Import( _Project, LoadingDesignDataValidate(), out string batchErrors, chkImportAsGroup.Checked ) ) {
						// Clearing DialogResult keeps the form open, because btnImport has
						// DialogResult OK and would otherwise close it after this handler returns.
						this.DialogResult = System.Windows.Forms.DialogResult.None;
					}
					if( !String.IsNullOrEmpty( batchErrors ) ) {
						MessageBoxEnh.Show( batchErrors );
					}
					_Project.RefreshViews();
					break;
				case ImportMode.Polyline:
					_PolylineResult = _Importer.ImportPolyline( false );
					break;
				case ImportMode.Points:
					_PointsResult = _Importer.ImportPoints( false );
					break;
				case ImportMode.LineAndPoints:
					if( (string)comboImportType.SelectedItem == strResources.stImportPolyline ) {
						_PolylineResult = _Importer.ImportPolyline( false );
					}
					else if( (string)comboImportType.SelectedItem == strResources.stImportPoints ) {
						_PointsResult = _Importer.ImportPoints( false );
					}
					break;
			}
		}

		/// <summary>
		/// Handles the ButtonClick event of the editFilename control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraEditors.Controls.ButtonPressedEventArgs"/> instance containing the event data.</param>
		private void editFilename_ButtonClick( object sender, ButtonPressedEventArgs e ) {
			using( OpenFileDialog ofd = new OpenFileDialog() ) {
				ofd.Filter = _InputFileFilter;
				ofd.InitialDirectory = AppUtils.UserData.asString( "TextImport/LastFolder", "" );
				if( ofd.ShowDialog() == DialogResult.OK ) {
					editFilename.Text = ofd.FileName;
					try {
						Stream stream;
						if( ( stream = ofd.OpenFile() ) != null ) {
							_Importer = new SPTextImporter( _Project, stream, _ExplosivesLookupMgr );
							ShowData();
							stream.Close();
						}
					}
					catch( Exception x ) {
						XtraMessageBox.Show( strResources.stFileAccessError + x.Message );
						_Importer = null;
					}
					AppUtils.UserData.SetValue( "TextImport/LastFolder", Path.GetDirectoryName( ofd.FileName ) );
				}
			}
			UpdateEnableState();
		}

		/// <summary>
		/// Handles the EditValueChanged event of the editFilename control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void editFilename_EditValueChanged( object sender, EventArgs e ) {
			UpdateEnableState();
		}

		/// <summary>
		/// Handles the CustomDrawCell event of the gridViewData control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs"/> instance containing the event data.</param>
		private void gridViewData_CustomDrawCell( object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e ) {
			GridViewAppearances app = ( (GridViewInfo)gridViewData.GetViewInfo() ).PaintAppearance;
			// Cells of the focused column take the focused-cell look and all others the even-row
			// look, so the whole mapped column is highlighted rather than one cell.
			AppearanceObject obj = ReferenceEquals( e.Column, gridViewData.FocusedColumn ) ? app.FocusedCell : app.EvenRow;
			e.Appearance.BackColor = obj.BackColor;
			e.Appearance.BackColor2 = obj.BackColor2;
			e.Appearance.BorderColor = obj.BorderColor;
			e.Appearance.Font = obj.Font;
			e.Appearance.FontSizeDelta = obj.FontSizeDelta;
			e.Appearance.FontStyleDelta = obj.FontStyleDelta;
			e.Appearance.ForeColor = obj.ForeColor;
			e.Appearance.GradientMode = obj.GradientMode;
			e.Appearance.Image = obj.Image;
		}

		/// <summary>
		/// Handles the CustomDrawColumnHeader event of the gridViewData control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventArgs"/> instance containing the event data.</param>
		private void gridViewData_CustomDrawColumnHeader( object sender, DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventArgs e ) {
			if( ReferenceEquals( e.Column, gridViewData.FocusedColumn ) ) {
				e.Info.State = ObjectState.Hot;
			}
		}

		/// <summary>
		/// Handles the FocusedColumnChanged event of the gridViewData control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventArgs"/> instance containing the event data.</param>
		private void gridViewData_FocusedColumnChanged( object sender, DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventArgs e ) {
			gridViewData.Invalidate();
		}

		/// <summary>
		/// Handles the MouseDown event of the gridViewData control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
		private void gridViewData_MouseDown( object sender, MouseEventArgs e ) {
			GridHitInfo info = gridViewData.CalcHitInfo( e.Location );
			if( info.InColumnPanel && info.Column != null ) {
				gridViewData.FocusedColumn = info.Column;
			}
		}

		/// <summary>
		/// Handles the PopupMenuShowing event of the gridViewData control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs"/> instance containing the event data.</param>
		private void gridViewData_PopupMenuShowing( object sender, PopupMenuShowingEventArgs e ) {
			if( e.MenuType == GridMenuType.Column ) {
				GridViewColumnMenu gvcm = e.Menu as GridViewColumnMenu;
				gvcm.Items.Clear();
				if( gvcm.Column != null ) {
					// Columns with no mapped field show "?", so the clear item is disabled for
					// them.
					DXMenuItem item = new DXMenuItem( strResources.stImportClearColumn, OnResetHeadingClick ) { Enabled = gvcm.Column.Caption != "?", Tag = gvcm.Column };
					gvcm.Items.Add( item );
				}
			}
		}

		/// <summary>
		/// Called when reset heading click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnResetHeadingClick( object sender, EventArgs e ) {
			DXMenuItem item = sender as DXMenuItem;

			// VisibleIndex is used as the _Fields index, valid because column moving is disabled
			// in the designer.
			int visibleIndex = item.Tag is GridColumn col ? col.VisibleIndex : 0;
			_Fields[visibleIndex] = SPTextImporterFieldType.None;
			ShowData();

			gridViewData.FocusedColumn = gridViewData.Columns[visibleIndex];
			BuildAvailableFields();
		}

		/// <summary>
		/// Handles the DrawItem event of the comboImportType control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraEditors.ListBoxDrawItemEventArgs"/> instance containing the event data.</param>
		private void comboImportType_DrawItem( object sender, ListBoxDrawItemEventArgs e ) {
			if( disabledItems.Contains( e.Item.ToString() ) ) {
				e.Appearance.ForeColor = System.Drawing.Color.Gray;
			}
		}

		/// <summary>
		/// Handles the EditValueChanging event of the comboImportType control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraEditors.Controls.ChangingEventArgs"/> instance containing the event data.</param>
		private void comboImportType_EditValueChanging( object sender, ChangingEventArgs e ) {
			// Cancelling here also blocks programmatic selection of a disabled item, not only user
			// picks.
			if( ( e.NewValue != null ) && disabledItems.Contains( e.NewValue.ToString() ) ) {
				e.Cancel = true;
			}
		}

		private string[] GetExplosives() {
			return _Importer == null ? new string[0] : _Importer.GetExplosives().Union( _Importer.ImportExplosives() ).ToArray();
		}
		/// <summary>
		/// Handles the ButtonClick event of the btnExplosivesLookup control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void btnExplosivesLookup_Click( object sender, EventArgs e ) {
			_ExplosivesLookupMgr.EditLookups( this, GetExplosives() );
		}

		private void TrackFeatureUsage() {
			// track usage of feature with important information to give context to analytics
			var format = _Importer.Format;
			// Field names are sorted so the same mapping yields the same analytics string whatever
			// the column order.
			string parameters = format is null ? null : string.Join( "; ", format.Fields.Where( x => x != SPTextImporterFieldType.None ).Select( x => x.ToString() ).OrderBy( x => x ) );
			Dictionary<string, string> extraInfo = new Dictionary<string, string>(){
				{ "DecimalPlace", format?.DecimalPlace },
				{ "Delimiter", format?.Delimiter },
				{ "GroupingChar", format?.GroupingChar },
				{ "HeaderLines", format?.HeaderLines.ToString() },
				{ "ImportType", format?.ImportType.ToString() },
				{ "MappedFields" , parameters },
				{ "UpdateHolesWithMatchingIDs" , _Importer.AllowUpdate.ToString() },
			};
			SHOTPlus.Services.AnalyticsService.Instance.TrackEvent( "TextImport", extraInfo, null );
		}

		private void treeviewFields_MouseDoubleClick( object sender, MouseEventArgs e ) {
			TreeListHitInfo info = treeviewFields.CalcHitInfo( e.Location );
			if( info.Node != null ) {
				info.Node.Selected = true;
				int i = gridViewData.FocusedColumn?.VisibleIndex ?? 0;
				// FocusedColumn can exist with VisibleIndex -1 when no column is focused; falling
				// back to 0 keeps the _Fields index in range.
				if( i == -1 ) i = 0; // default to selecting the first column - prevents error when no columns are selected
				int index = gridViewData.LeftCoord;

				List<string> listOfSelectedFields = new List<string>();
				if( info.Node.HasChildren ) {
					// If a heading is double clicked, add all of its child fields
					foreach( TreeListNode node in info.Node.Nodes )
						listOfSelectedFields.Add( node.GetDisplayText( 0 ) );
				}
				else
					listOfSelectedFields.Add( info.Node.GetDisplayText( 0 ) );

				// Assign the fields to the focused column and the ones following it
				foreach( var field in listOfSelectedFields ) {
					_Fields[i] = _FieldConverter.ToField( field );
					// The last column is reused for every remaining field, so when more fields
					// than columns remain, the final one overwrites the earlier ones.
					if( i < gridViewData.VisibleColumns.Count - 1 ) {
						i++;
						gridViewData.FocusedColumn = gridViewData.VisibleColumns[i];
					}
				}
				BuildAvailableFields();
				ShowData();
				this.gridViewData.MakeColumnVisible( gridViewData.FocusedColumn );

				UpdateEnableState();
			}
		}

		private void treeviewFields_MouseDown( object sender, MouseEventArgs e ) {
			// Only a single left click starts a drag, so the double click that maps a field to the
			// focused column still reaches treeviewFields_MouseDoubleClick.
			if( e.Button == MouseButtons.Left && e.Clicks == 1 ) {
				TreeListHitInfo info = treeviewFields.CalcHitInfo( e.Location );
				if( info.Node != null ) {
					info.Node.Selected = true;
					string field = "";
					if( info.Node.HasChildren ) {
						foreach( TreeListNode node in info.Node.Nodes )
							field += ( field == "" ? "" : "," ) + node.GetDisplayText( 0 );
					}
					else
						field = info.Node.GetDisplayText( 0 );
					// Display text is dragged, not the enum name, so the drop side must convert it
					// back through _FieldConverter.ToField.
					treeviewFields.DoDragDrop( field, DragDropEffects.Copy );
				}
			}
		}
		
		private void FieldGroupChanged( object sender, EventArgs e ) {
			BuildAvailableFields();

			if( !_Loading ) {
				ShowData();
				UpdateEnableState();
			}
		}
		#endregion

	}
}
