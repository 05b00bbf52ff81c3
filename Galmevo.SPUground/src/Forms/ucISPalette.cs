#nullable disable
namespace Galmevo.SPUground.Forms
{
	using Calnoza.WinForms;
	using DevExpress.XtraEditors;
	using Galmevo.CommonDesign;
	using Galmevo.RMLibrary;
	using Galmevo.RMLibrary.Forms;
	using Galmevo.SPUground.Classes;
	using Galmevo.SPUground.Properties;
    using QuateLio;
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Text;
	using System.Linq;
	using System.Windows.Forms;
	using System.Windows.Forms.VisualStyles;

	public partial class ucISPalette : DevExpress.XtraEditors.XtraUserControl, IucTranslationCheck
	{
		/*	These gridItems are used to control the layout of the palette	*/
		public const Int32 BUTTON_MARGIN = 1;
		const Int32 BUTTON_SPACING = 1;

		private enum _LineStyle
		{
			Normal,
			/// <summary>
			/// Wire draws the base line dashed.
			/// </summary>
			Wire,
		}

		private enum _LabelStyle
		{
			Normal,     // Just text
			Boxed,      // Text on white boxed
			Solid,      // Text in black box
		}

		private RMSelectorMgr _SelectorMgr;
		private RMPickListMgr _PickListMgr;

		private RMISSelector _CurrentSelector = null;       // Selector being programmed
		private CheckButton _LastButton = null;     // Button that was most recently active

		public ucISPaletteSizeChangedDelegate ucISPaletteSizeChanged;	// This is a delegate for a function on ucISEntryMDI that will be called if the size has changed (when adding/removing a surface delay).
		public ucISPaletteItemSelectedDelegate ucISPaletteItemChanged;  // Delegate for a function in ucISEntryMDI that will be called when the ISP item palette has changed.

        // Logic to size bitmaps down for very high resolution displays
        private System.Drawing.Font _LargeFont = new System.Drawing.Font("Tahoma", (float)9.0);
        private System.Drawing.Font _SmallFont = new System.Drawing.Font("Tahoma", (float)7.0);

		private int _SelectedItem = -1;		// -1 = none selected, 0-11 = selected surface entry, 100 = dummy hole/empty selector

		readonly CheckButton[] _Buttons = new CheckButton[13];

		/// <summary>
		/// Design-time font scale, compared against the current one on Load.
		/// </summary>
		System.Drawing.SizeF _AutoScaleDimensions = new(6F, 13F);

		#region Properties

		/// <summary>
		/// Get SelectedItem
		/// </summary>
		public int SelectedItem
		{
			get { return this._SelectedItem; }
		}

		/// <summary>
		/// Returns the currently selected selector
		/// </summary>
		public RMISSelector CurrentSelector
		{
			get { return this._CurrentSelector; }
		}

		/// <summary>
		/// Gets the currently selected bend index for cord bends.
		/// </summary>
		public int BendIndex
		{
			get
			{
				// With no bend chosen the first bend, 0, is reported.
				if (this.rgpBend.SelectedIndex > -1)
				{
					return this.rgpBend.SelectedIndex;
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Gets the hight of the selector button
		/// </summary>
		public int ButtonHeight
		{
			// Fallbacks apply only while _Buttons is unfilled, which is until the constructor
			// assigns it.
			get { return this._Buttons[0]?.Height ?? 53; }
		}

		/// <summary>
		/// Gets the width of the selector button
		/// </summary>
		public int ButtonWidth
        {
			get { return this._Buttons[0]?.Width ?? 75; }
        }

		/// <summary>
		/// Sets or gets the auto conection placing off flag.
		/// </summary>
		public bool AutoConnect
        {
			get
            {
				return chkAutoConnect.Checked;
            }

			// A new value raises CheckedChanged, which notifies ucISPaletteItemChanged.
			set => chkAutoConnect.Checked = value;
            
		}

		/// <summary>
		/// Sets or gets the multi placing off flag.
		/// </summary>
		public bool MultiConnect
		{
			get
			{
				return chkMuliple.Checked;
			}

			set => chkMuliple.Checked = value;

		}

		//******************************************************************************
		//* VerticalMode
		//******************************************************************************
		private bool _VerticalMode = false;
		public bool VerticalMode
		{
			get { return this._VerticalMode; }
			set
			{
				// Re-lays out only on an actual change; before Initialize, PopulateButtons returns
				// without doing anything.
				if (this._VerticalMode != value)
				{
					this._VerticalMode = value;
					this.PopulateButtons();
				}
			}
		}
		#endregion

		public ucISPalette()
		{
			this.InitializeComponent();

			// Button n must match selector slot n, because Sync tags _Buttons[n] with n and
			// PopulateButtons fetches the selector by that tag.
			this._Buttons[0] = this.checkButton1;
			this._Buttons[1] = this.checkButton2;
			this._Buttons[2] = this.checkButton3;
			this._Buttons[3] = this.checkButton4;
			this._Buttons[4] = this.checkButton5;
			this._Buttons[5] = this.checkButton6;
			this._Buttons[6] = this.checkButton7;
			this._Buttons[7] = this.checkButton8;
			this._Buttons[8] = this.checkButton9;
			this._Buttons[9] = this.checkButton10;
			this._Buttons[10] = this.checkButton11;
			this._Buttons[11] = this.checkButton12;
			// The dummy hole is kept last so Sync's loop over surface slots never retags it and it
			// keeps its designer tag "100".
			this._Buttons[12] = this.btnDummyHole;
		}

		/// <summary>
		/// Let's go, assigns the data objects to be worked with
		/// </summary>
		/// <param name="selectorMgr"></param>
		/// <param name="picklistMgr"></param>
		public void Initialize(RMSelectorMgr selectorMgr, RMPickListMgr picklistMgr)
		{
			this._SelectorMgr = selectorMgr;
			this._PickListMgr = picklistMgr;

			// Force HSP mode to user harness/wire item type
			if (SPFeatures.Variant == SPFeatures.SPVariant.HSP && this._SelectorMgr != null)
			{
				// The pick list key is "type,variant". Slot 0 is preloaded with harness wire and
				// becomes the current selector.
				this._SelectorMgr.SelectAt(string.Format("{0},{1}", ISResource.GRID_HARNESSWIRE, ISResource.GRID_HARNESSWIRE_VARIANT), 0);
				this._CurrentSelector = this._SelectorMgr.Selectors[0];
			}
		}

		/// <summary>
		/// Returns the width needed to show the palette including the options panel.
		/// </summary>
		/// <returns></returns>
		public int NecessaryWidth()
		{
			// Uses panelOptions' last position, which PopulateButtons sets only in horizontal
			// mode. Never narrower than 400.
			return Math.Max(400, this.panelOptions.Right + ucISPalette.BUTTON_MARGIN + 4);
		}

		/// <summary>
		/// Returns the height needed to show the palette including the options panel.
		/// </summary>
		/// <returns></returns>
		public int NecessaryHeight()
		{
			// Never shorter than 70.
			return Math.Max(70, this.panelOptions.Bottom + 4);
		}

		#region Button Handling
		//********************************************************************
		//*SYNC
		//********************************************************************
		/// <summary>
		/// Uses the _Selectors array in the instance to make up the palette.  Paints 
		/// an appropriate glyph on each button, enables where applicable etc.
		/// </summary>
		public void Sync(RMSelectorMgr selectors)
		{
            this._CurrentSelector = null;       // No selector selected for programminng

			// Assumes NUMBER_SURFITEMS does not exceed the twelve surface buttons.
			for (int n = 0; n < RMSelectorMgr.NUMBER_SURFITEMS; n++)
			{
                RMISSelector isSelector = selectors.GetSelector(n);
                CheckButton button = this._Buttons[n];

				if (isSelector.IsEmpty())       // It's vacant
				{
					button.Tag = -1;
				}
				else									// Its's occupied
				{
					button.Tag = n;
				}
			}

            // Only when nothing is selected: picks the first tagged button in array order. With
            // every slot vacant this is the dummy hole, whose 100 leaves _CurrentSelector null.
            if (this._SelectedItem < 0)
            {
				foreach (CheckButton button in this._Buttons)
                {
					Int32 selectedIdx = this.GetTag(button);
					if (selectedIdx > -1)
					{
						button.Checked = true;
						this._SelectedItem = selectedIdx;
						if (selectedIdx < 100)   // Values of 100 and above are not surface selectors
						{
							this._CurrentSelector = this._SelectorMgr.GetSelector(selectedIdx);
						}

						break;
					}
				};
            }

			this.PopulateButtons();
		}

		//********************************************************************
		//* MakeGlyph
		//********************************************************************
		/// <summary>
		/// Makes the glyphs that are used on the selector buttons.
		/// </summary>
		/// <param name="SCIItem"></param>
		/// <param name="Index"></param>
		/// <returns></returns>
		public Bitmap MakeGlyph(RMISSelector isSelector, int index)
		{
			if (isSelector == null || isSelector.XRID == "")
			{
				return null;
			}

            // Create bit map and graphics object for drawing
			var glyphbitmap = new Bitmap(40, 22);
			// The 40x22 bitmap is returned to the caller, which assigns it to the button image.
			using (Graphics gr = Graphics.FromImage(glyphbitmap))
			{
                #region Initialize drawing styles / arrow counts etc in switch

                int numArrows = 0;       // Number of arrows to draw
				int numAngles = 0;       // Number of angles to draw
				string strText = "";            // Label string
				var labelStyle = _LabelStyle.Normal;     // Label style
				var lineStyle = _LineStyle.Normal;       // Line style
				bool singleAngle = true;    // Draw double or single angle?
				
				Pen pen = new(isSelector.DeviceColor); // Pen to draw with
				pen.Width = 1F;
				Brush brush = new SolidBrush(pen.Color); // Brush to draw with

				// Whole-number delay. Some item types below replace it with "0", "?" or nothing.
				string strDelay = isSelector.NomDelay.ToString("F0");

                switch (isSelector.ItemType)
                {
                    case SelectorType.SurfaceBigWhiteFrontARDet:
                    case SelectorType.SurfaceBigWhiteFrontDetonator:
                        // Cycles 1 to 3 arrows: Index 1→1, 3→3, 4→1, 6→3. C# keeps the dividend's
                        // sign, so Index 0 gives (-1)%3+1 = 0 arrows.
                        numArrows = (isSelector.Index - 1) % 3 + 1;
                        // Indexes 4 to 6 add one angle to the repeated 1 to 3 arrows.
                        if (isSelector.Index > 3)
                        {
                            numAngles = 1;
                        }

                        // Beyond 6 the symbol count stops and the index is written as a label over
                        // a single arrow.
                        if (isSelector.Index > 6)
                        {
                            numArrows = 1;
                            strText = " " + isSelector.Index.ToString() + " ";
                            labelStyle = _LabelStyle.Normal;
                        }

                        break;

                    case SelectorType.SurfaceBigWhite:
                        // Index 1 gets no label. This type always shows a delay of 0.
                        if (isSelector.Index > 1)
                        {
                            strText = isSelector.Index.ToString();
                        }

                        labelStyle = _LabelStyle.Normal;
                        strDelay = "0";
                        break;

                    case SelectorType.HarnessWire:
                        // Index 1 to 3 draws that many angles; beyond 3 it falls back to one angle
                        // plus the index label.
                        numAngles = (isSelector.Index - 1) % 3 + 1;
                        if (isSelector.Index > 3)
                        {
                            numAngles = 1;
                            strText = " " + isSelector.Index.ToString() + " ";
                            labelStyle = _LabelStyle.Normal;
                        }

                        break;

                    case SelectorType.BoosterLead:
                        // Index 1 draws a closed chevron in place of a label.
                        if (isSelector.Index > 1)
                        {
                            strText = " " + isSelector.Index.ToString() + " ";
                        }
                        else
                        {
                            singleAngle = false;
                            numAngles = 1;
                        }

                        lineStyle = _LineStyle.Wire;
                        strDelay = "0";
                        break;

                    // Same arrow and angle counts as the front detonator types, but with a dashed
                    // line.
                    case SelectorType.BoosterLeadWire:              // Item is a wire with booster lead wire, draw a wire symbol and the lead delay
                        numArrows = (isSelector.Index - 1) % 3 + 1;
                        if (isSelector.Index > 3)
                        {
                            numAngles = 1;
                        }

                        if (isSelector.Index > 6)
                        {
                            numArrows = 1;
                            strText = " " + isSelector.Index.ToString() + " ";
                            labelStyle = _LabelStyle.Normal;
                        }
						lineStyle = _LineStyle.Wire;
						break;


                    case SelectorType.Unknown:
						strText = " ? ";
						labelStyle = _LabelStyle.Boxed;
						lineStyle = _LineStyle.Wire;
						strDelay = "?";
                        break;

					// The delay appears both boxed on the line and as the text below.
					case SelectorType.NonElectric:
						numArrows = 1;
						labelStyle = _LabelStyle.Boxed;
						strText = " " + isSelector.NomDelay.ToString("F0") + " ";
                        break;

					case SelectorType.BoosterLeadDetonator:             // Item is a booster lead with detonator, draw single angle and lead delay
						if (isSelector.Index > 1)
						{
							strText = " " + isSelector.Index.ToString() + " ";
						} else
						{
							singleAngle = false;
							numAngles = 1;
						}
						lineStyle = _LineStyle.Wire;
						// No delay text is drawn for this type.
						strDelay = string.Empty;
						break;

                    default:
                        numArrows = 1;
                        break;
                }

                #endregion

                if (lineStyle == _LineStyle.Wire)
                {
                    pen.DashStyle = DashStyle.Dash;
                }
                else
                {
                    pen.DashStyle = DashStyle.Solid;
                }

                // The base line runs along y 4; arrows, angles and labels are centred on it, and
                // the delay goes in the lower half.
                gr.DrawLine(pen, 1, 4, 38, 4);
                pen.Width = 1F;

                for (int i = 0; i < numArrows; i++)
                {
                    // Tips at x 38, 34, 30; each arrow is 3 px wide, so 4 px steps leave a 1 px
                    // gap.
                    this.DrawArrow(38 - (i * 4), gr, pen, brush);
                }

                // Now we can draw the angle(s)
                for (int i = 0; i < numAngles; i++)
                {
                    pen.Width = 1F;
                    if (singleAngle)
                    {
                        // Angles step 3 px left per i, right-most first: with numAngles 2, i=0
                        // spans x 24..28 and i=1 spans x 21..25.
                        gr.DrawLine(pen, 18 + (numAngles - i) * 3, 1, 22 + (numAngles - i) * 3, 7);
                    }
                    else
                    {
                        // Two strokes meeting at (21+3n, 4) form a closed chevron on the base line
                        // instead of a slash.
                        gr.DrawLine(pen, 18 + (numAngles - i) * 3, 1, 21 + (numAngles - i) * 3, 4);
                        gr.DrawLine(pen, 18 + (numAngles - i) * 3, 7, 21 + (numAngles - i) * 3, 4);
                    }
                }

                // Draw the label if there is one.

                if (strText != "")
                {
                    gr.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                    var textSize = gr.MeasureString(strText, this._SmallFont);

                    if (labelStyle == _LabelStyle.Normal)   // Transparent background
                    {
                        // The label is centred at (20, 4), on the base line.
                        gr.DrawString(strText, this._SmallFont, brush, 20F - textSize.Width / 2F, 4F - (textSize.Height / 2F));
                    }
                    else
                    {
                        // A boxed label sits 2 px lower, at y 6, on a white fill trimmed 2 px in
                        // height.
                        gr.FillRectangle(Brushes.White, 20f - textSize.Width / 2f, 6 - textSize.Height / 2f, textSize.Width, textSize.Height - 2);
                        gr.DrawRectangle(pen, 20f - textSize.Width / 2f, 6 - textSize.Height / 2f, textSize.Width, textSize.Height - 2);
                        gr.DrawString(strText, this._SmallFont, brush, 20F - textSize.Width / 2F, 6F - textSize.Height / 2F);
                    }
                }

                // Now draw the delay text
                pen.Dispose();
                brush.Dispose();

                
                // The delay is always black; the device-coloured pen and brush are already
                // disposed.
                brush = new SolidBrush(Color.Black);
                var size = gr.MeasureString(strDelay, this._LargeFont);
                // Centred at x 20, starting at y 10. An empty strDelay draws nothing.
                gr.DrawString(strDelay, this._LargeFont, brush, new RectangleF(20f - size.Width / 2f, 10F, size.Width, size.Height));
                brush.Dispose();
            }

			return glyphbitmap;
		}

		//********************************************************************
		//* btnAddProduct_Click
		//********************************************************************
		private void btnAddProduct_Click(object sender, EventArgs e)
		{
			string PicklistNumber;

			if (frmSelectSurfaceProduct.Execute(AppUtils.MainForm, this._PickListMgr, false, SPFeatures.PyrotechnicsOnly, out PicklistNumber))
			{
				// The slot index becomes the tag of the first untagged button; PopulateButtons
				// reads the selector for that tag.
				int selectorIndex = this.FirstVacantSelector();
				this._SelectorMgr.SelectAt(PicklistNumber, selectorIndex);
				// Tag the first vacant button with the new selector so it shows the product glyph.
				var firstVacantButton = this.FirstVacantButton();
				firstVacantButton.Tag = selectorIndex;

				this.PopulateButtons();

                // Notify our caller that we've changed the disply area (to add surface entry width.)
                this.ucISPaletteSizeChanged?.Invoke();	// If they don't want to know, we don't care

				// Check the first button if it's not set
				if (GetSelectorCount() == 1)
					this._Buttons[0].Checked = true;
			}
		}

		//********************************************************************
		//* FirstVacantButton
		//********************************************************************
		/// <summary>
		/// Returns the first button that has no RCISItem assigned to it.
		/// </summary>
		/// <returns></returns>
		private CheckButton FirstVacantButton()
		{
			return this._Buttons.FirstOrDefault(b => this.GetTag(b) == -1);
		}

		//********************************************************************
		//* FirstVacantSelector
		//********************************************************************
		/// <summary>
		/// Searches for a vacant surface selector slot.  Returns -1 if there are
		/// none.
		/// </summary>
		/// <returns></returns>
		private int FirstVacantSelector()
		{
			for (int n = 0; n < RMSelectorMgr.NUMBER_SURFITEMS; n++)
			{
				if (this._SelectorMgr.GetSelector(n).IsEmpty())
				{
					return n;
				}
			}

			return -1;
		}

		//********************************************************************
		//* GetActiveItem
		//********************************************************************
		/// <summary>
		/// Get's a reference to the i'th real SCISurface entry.
		/// e.g. returns this._Selectors[3] if the third selector is occupied.
		/// </summary>
		/// <returns>RCISurfaceEntry reference or null if there isn't one.</returns>
		private RMISSelector GetActiveSelector(int i)
		{
			// Zero-based over occupied slots only: with slots 0 and 2 occupied, i=1 returns slot
			// 2.
			int count = 0;
			for (int n = 0; n < RMSelectorMgr.NUMBER_SURFITEMS; n++)
			{
				if (!_SelectorMgr.GetSelector(n).IsEmpty())
				{
					if (count == i)
					{
						return _SelectorMgr.GetSelector(n);
					}

					count++;
				}
			}

			return null;
		}

		//********************************************************************
		//* GetSelectorCount
		//********************************************************************
		/// <summary>
		/// Gets the active number of surface selectors on the palette.
		/// </summary>
		/// <returns></returns>
		private int GetSelectorCount()
		{
			int count = 0;
			for (int n = 0; n < RMSelectorMgr.NUMBER_SURFITEMS; n++)
			{
				if (!_SelectorMgr.GetSelector(n).IsEmpty())
				{
					count++;
				}
			}

			return count;
		}

		//********************************************************************
		//* PopulateButtons
		//********************************************************************
		/// <summary>
		///	Set up the buttons so they're in the right places and have te right glyphs, etc based
		///	on the contents of the _Selectors array.
		/// </summary>
		private void PopulateButtons()
		{
			int currentX = -1;

			// Does nothing until Initialize supplies a selector manager; Load calls it again
			// afterwards.
			if (this._SelectorMgr == null)
			{
				return;
			}

            // Position the bendy option point
            if (this._VerticalMode == false)
            {
				this.panelBendy.Location = new System.Drawing.Point(ucISPalette.BUTTON_MARGIN, ucISPalette.BUTTON_MARGIN);
                currentX = this.panelBendy.Right;
            }
            else
            {
				this.panelBendy.Location = new System.Drawing.Point(ucISPalette.BUTTON_MARGIN, ucISPalette.BUTTON_MARGIN);
                currentX = this.panelBendy.Bottom;
            }


            // Layout order follows _Buttons: bend panel, occupied surface buttons, add button,
            // dummy hole, then the options panel. Vacant buttons take no space.
            foreach(var button in this._Buttons)
			{
				var tag = this.GetTag(button);
				if (tag == -1)		// This selector is empty
				{
                    button.Visible = false;
                }
				else
				{
					// The dummy hole is recognised by name, not tag; it gets no glyph, and the add
					// button is placed just before it, so the add button is only laid out while
					// the dummy hole's tag is not -1.
					if(button.Name != "btnDummyHole")
                    {
						RMISSelector selector = this._SelectorMgr.GetSelector(tag);

						// The selector is occupied, so we have work to do
						button.Image = this.MakeGlyph(selector, tag);
						// Harness wire shows its cord delay abbreviation on the face; the tooltip
						// keeps the product abbreviation.
						if (selector.ItemType == SelectorType.HarnessWire)
						{
							button.Text = selector.CordDelayResource.Abbrev;
						}
						else
						{
							button.Text = selector.Abbreviation;
						}
						button.ToolTip = selector.Abbreviation;
					}
                    else
                    {
                        // Find a position for the add selector button, which is only 
                        // enabled if there's free space.
                        if (this._VerticalMode == false)
						{
							this.btnAddProduct.Location = new System.Drawing.Point(ucISPalette.BUTTON_MARGIN + currentX, ucISPalette.BUTTON_MARGIN);
							// The 3 px gap after the add button separates it from the dummy hole.
							currentX = Math.Max(currentX, this.btnAddProduct.Right) + 3;
							
						}
						else
						{
							this.btnAddProduct.Location = new System.Drawing.Point(ucISPalette.BUTTON_MARGIN, currentX + ucISPalette.BUTTON_MARGIN);
							currentX = Math.Max(currentX, this.btnAddProduct.Bottom) + 3;
						}
						
						// Keeps the add button disabled when every surface slot is taken, so
						// btnAddProduct_Click never runs with FirstVacantSelector returning -1.
						this.btnAddProduct.Enabled = (this._SelectorMgr.GetNumFreeSurface() > 0);

					}

					button.Visible = true;

					// Find the selector a preferred position for the checkbutton
					if (this._VerticalMode == false)
					{
						button.Location = new System.Drawing.Point(ucISPalette.BUTTON_MARGIN + currentX, ucISPalette.BUTTON_MARGIN);
						// currentX tracks the far edge of the last placed control: X in horizontal
						// mode, Y in vertical mode.
						currentX = Math.Max(currentX, button.Right);	// Find the extreme of the right side of this button
					}
					else
					{
						button.Location = new System.Drawing.Point(ucISPalette.BUTTON_MARGIN, ucISPalette.BUTTON_MARGIN + currentX);
						currentX = Math.Max(currentX, button.Bottom);
					}

					// Check this button if it's the right one and then set
					// the local item index to match so the correct surface surface entry will be visible.
					if (this.GetTag(button) == this._SelectedItem)
					{
						button.Checked = true;
						if (this._SelectedItem < 100)	// Non surface entry controls contain values like 100 to 102
						{
							this._CurrentSelector = this._SelectorMgr.GetSelector(this._SelectedItem);
						}
					}

				}
			}

			// If we're in verticalMode right now, hide the options,
			// otherwise make them visible.

			if (this._VerticalMode == true)
			{
				// Options are hidden in vertical mode and keep their last position.
				this.panelOptions.Visible = false;
				return;
			}

			this.panelOptions.Visible = true;

			// Now we know the width, we can also position the options panel
			this.panelOptions.Location = new System.Drawing.Point(currentX + ucISPalette.BUTTON_MARGIN, ucISPalette.BUTTON_MARGIN);
		}

		//********************************************************************
		//* ButtonByTag
		//********************************************************************
		/// <summary>
		/// Find a button by it's tag property.  Tags are numbered from 0 so
		/// the indexes match the surface RCISurface entry here.
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		private CheckButton ButtonByTag(int i)
		{
			return this.Controls.OfType<CheckButton>().FirstOrDefault(b => this.GetTag(b) == i);
		}

		//********************************************************************
		//* GetTag
		//********************************************************************
		/// <summary>
		/// Safe version of getting a tag.  Will return -1 if the tag is null or not a number.
		/// </summary>
		/// <param name="button"></param>
		/// <returns></returns>
		private int GetTag(CheckButton button)
		{
			int tagvalue = -1;

			if (button?.Tag != null)
			{
				try
				{
					// Designer tags are strings ("-1", "100"); Convert turns them into ints. A
					// null button, a null tag or a non-numeric tag reads as -1, meaning vacant.
					tagvalue = Convert.ToInt32(button.Tag);
				}
				catch
				{
				}
			}

			return tagvalue;
		}


		//********************************************************************
		//* DrawArrow
		//********************************************************************
		/// <summary>
		/// Used to construct glyphs.  Draws an arrow with the tip at pos on the
		/// graphics gr using the pen pen and drawing all polygons with brush brush.
		/// </summary>
		/// <param name="pos"></param>
		/// <param name="gr"></param>
		/// <param name="pen"></param>
		/// <param name="brush"></param>
		private void DrawArrow(int pos, Graphics gr, Pen pen, Brush brush)
		{
			Point[] points = new Point[3];
			// Triangle with its tip at (pos, 3) and back corners 3 px left at y 1 and y 7.
			points[0] = new Point(pos - 3, 1);
			points[1] = new Point(pos, 3);
			points[2] = new Point(pos - 3, 7);

			gr.DrawPolygon(pen, points);
			gr.FillPolygon(brush, points);
		}
		#endregion

		#region Event Handlers

		private void checkButton1_CheckedChanged(object sender, EventArgs e)
		{
			// The _SelectedItem is an index that identifies
			// which surface surface entry is to be viewed.  Values below 100 reference
			// a surface selector.
			this._SelectedItem = this.GetTag(sender as CheckButton);
            this._CurrentSelector = null;
			// Tags -1 (vacant) and 100 (dummy hole) are not selector slots, so _CurrentSelector
			// stays null for them.
			if (this._SelectedItem < 100 && this._SelectedItem > -1)
			{
				this._CurrentSelector = this._SelectorMgr.GetSelector(this._SelectedItem);
			}

            this.ucISPaletteItemChanged?.Invoke();
		}

		//********************************************************************
		//* toolStripMenuSelectProduct_Click
		//********************************************************************
		private void toolStripMenuSelectProduct_Click(object sender, EventArgs e)
		{
			// _LastButton is set on mouse down, so a right-click records the button before its
			// context menu opens. With no button pressed yet, GetTag gives -1 and nothing happens.
			int itemTag = this.GetTag(this._LastButton);
			if (itemTag >= 0)
			{
				RMISSelector isSelector = this._SelectorMgr.GetSelector(itemTag);
				// This selector type cannot be swapped for another product; the user is told and
				// nothing changes.
				if (isSelector.ItemType == SelectorType.SurfaceBigWhiteFrontARDet)
				{
					MessageBoxEnh.Show(strResources.stErrSelChangeGolddet);
					return;
				}

				string PicklistNumber;
				if (frmSelectSurfaceProduct.Execute(AppUtils.MainForm, this._PickListMgr, false, SPFeatures.PyrotechnicsOnly, out PicklistNumber))
				{
                    Galmevo.CommonDesign.BlastContext.Context.UndoManager.BeginTransaction(strResources.stUndoChangeSelector);
                    // Marks the selector before SelectAt overwrites it, so undo can restore the
                    // previous product.
                    Galmevo.CommonDesign.BlastContext.Context.UndoManager.MarkForEditUndo(isSelector);

					this._SelectorMgr.SelectAt(PicklistNumber, itemTag);
					this._LastButton.Tag = itemTag;
					this.PopulateButtons();

                    SPUGBlast spContext = Galmevo.CommonDesign.BlastContext.Context as SPUGBlast;
                    // Runs before CommitTransaction so it falls inside the same undo transaction.
                    spContext.UpdateSelector();

					Galmevo.CommonDesign.BlastContext.Context.UndoManager.CommitTransaction();
					Galmevo.CommonDesign.BlastContext.Context.RefreshViews();
				}
			}
		}

		//********************************************************************
		//* toolStripMenuClearProduct_Click
		//********************************************************************
		private void toolStripMenuClearProduct_Click(object sender, EventArgs e)
		{
			int itemTag = this.GetTag(this._LastButton);

			if (itemTag >= 0)
			{
				RMISSelector isSelector = this._SelectorMgr.GetSelector(itemTag);

				if (MessageBoxEnh.Show(string.Format(strResources.stConfirmDelSelector, isSelector.Abbreviation), strResources.stConfirmDelete, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
				{
                    Galmevo.CommonDesign.BlastContext.Context.UndoManager.BeginTransaction(strResources.stUndoClearSelector);
                    // Marks before ClearProduct so undo can bring the cleared product back.
                    Galmevo.CommonDesign.BlastContext.Context.UndoManager.MarkForEditUndo(isSelector);

					this._SelectorMgr.ClearProduct(itemTag);
					// Tag -1 makes PopulateButtons hide this button and makes it the next vacant
					// button.
					this._LastButton.Tag = -1;
					this.PopulateButtons();

                    SPUGBlast spContext = Galmevo.CommonDesign.BlastContext.Context as SPUGBlast;
                    spContext.DeleteSelector(isSelector);

					Galmevo.CommonDesign.BlastContext.Context.UndoManager.CommitTransaction();
					Galmevo.CommonDesign.BlastContext.Context.RefreshViews();

                    // Notify our caller that we've changed the disply area (to add surface entry width.)
                    this.ucISPaletteSizeChanged?.Invoke();	// If they don't want to know, we don't care
				}
			}
		}

		//********************************************************************
		//* ucISPalette_Load
		//********************************************************************
		private void ucISPalette_Load(object sender, EventArgs e)
		{
			if (this.DesignMode)
			{
				return;
			}

			// Differs from the design-time 6x13 when Windows is scaling fonts; the glyph fonts
			// then shrink to 7 and 5 pt, and PopulateButtons redraws the glyphs with them.
			bool autoScale = this.CurrentAutoScaleDimensions != _AutoScaleDimensions;

            // In 4k displays, the bitmap will be too small.  In this case, shrink the
            // fonts and assume Windows has scaled the image up to make it show properly.
            if (autoScale)   
			{
				this._LargeFont = new System.Drawing.Font("Tahoma", (float)7);      // Smaller font for autoscale
				this._SmallFont = new System.Drawing.Font("Tahoma", (float)5);
			}

			this.PopulateButtons();
		}

		//********************************************************************
		//* Button_MouseMove
		//********************************************************************
		/// <summary>
		/// Generalised button mouse handler.  Records the last button that
		/// was clicked so it can be used by the context menu.
		/// </summary>
		private void checkButton1_MouseMove(object sender, MouseEventArgs e)
		{
			// The designer wires this to MouseDown of the twelve surface buttons, despite the
			// name.
			this._LastButton = sender as CheckButton;
		}

		//********************************************************************
		//* pictureBox1_MouseDown
		//********************************************************************
		/// <summary>
		/// Selects the bend option matching the clicked third of the picture.
		/// </summary>
		private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
		{
			// Three equal bands from the top: with a height of 60, Y up to 20 gives 0, up to 40
			// gives 1, otherwise 2.
			if (e.Y <= (this.pictureBox1.Height / 3))
			{
				this.rgpBend.SelectedIndex = 0;
				return;
			}

			if (e.Y <= (this.pictureBox1.Height * 2 / 3))
			{
				this.rgpBend.SelectedIndex = 1;
				return;
			}

			this.rgpBend.SelectedIndex = 2;
		}

		#endregion

		#region IucTranslationCheck Members

		/// <summary>
		/// Returns the number of translation views that TranslationCheck is
		/// using.  Called by control containers to resize themselves.
		/// </summary>
		/// <returns></returns>
		public int GetNumTranslationViews()
		{
			return 1;
		}

		/// <summary>
		/// Called by the container when the translation check window wants
		/// to view a specific translation.  View will be an index from 1..NTranslationViews.
		/// Resizing this control where necessary will be of use in containers.
		/// </summary>
		/// <param name="view"></param>
		public void ShowTranslationView(int view)
		{
		}

		#endregion

		/// <summary>
		/// chkMuliple is wired here too, so either option box notifies ucISPaletteItemChanged.
		/// </summary>
		private void chkAutoConnect_CheckedChanged(object sender, EventArgs e)
		{
			this.ucISPaletteItemChanged?.Invoke();
		}
	}
}
