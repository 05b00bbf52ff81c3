/*
 * Models a connection point node inside a blast layout. It compares and copies its height against
 * another node, clones through AssignData, and round-trips a Guid through XML. It also opens the
 * shared edit dialog and writes info and clipboard text. When printing it draws a dot with labels,
 * and it decides visibility from both the base rules and the owning SPUGBlast's hole visibility
 * manager. Move triggers AfterMove once the base move is done.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.ViewObjects;
using QuateLio;
using static QuateLio.UndoManager;
using Galmevo.WinForms;

namespace Galmevo.SPUground.Entities
{
    /// <summary>
    /// Connection point
    /// </summary>
    [XSerializable]
    public class SPConnectionPoint : BaseNode
    {
        #region Private Members

        /// <summary>
        /// Largest Z difference, in the same units as Coords.Z, that HasHeightProblem still
        /// accepts; a difference of exactly 50 is not flagged.
        /// </summary>
        private const double HEIGHT_MISMATCH_TOL = 50;
        #endregion

        #region Public constants

        public const int CONN_RANK = 72;

        #endregion


        #region Constructors

        /// <summary>
        /// A new Guid is made here; Clone builds through this constructor, and ReadXml replaces the
        /// value with the stored one.
        /// </summary>
        public SPConnectionPoint()
        {
            Guid = System.Guid.NewGuid();
        }

        public SPConnectionPoint(T3DVector coords, ILayer layer) : base(coords, layer)
        {
        }

        #endregion
        #region Methods

        /// <summary>
        /// UpdateTies runs after the Z is copied, so it sees the new height; X and Y are left
        /// unchanged.
        /// </summary>
        public void AdjustHeight(BaseNode node)
        {
            Coords.Z = node.Coords.Z;
            UpdateTies();
        }

        /// <summary>
        /// Compares heights only. For example Z 100 against a node at 160 gives 60 &gt; 50, so
        /// true; against 140 it gives 40, so false.
        /// </summary>
        public bool HasHeightProblem(BaseNode node)
        {
            return Math.Abs(Coords.Z - node.Coords.Z) > HEIGHT_MISMATCH_TOL;
        }

        #endregion


        /// <summary>
        /// Class to string
        /// </summary>
        /// <returns>SPConnectionPoint</returns>
        public override string ToString()
        {
            // Returns a fixed type name, not coordinates or the Guid.
            return "SPConnectionPoint";
        }

        public override void AfterMove()
        {
            base.AfterMove();
        }

        #region IClonable Members

        /// <summary>
        /// Clone connection point
        /// </summary>
        /// <returns>new connection point</returns>
        public override object Clone()
        {
            // The copy starts with its own fresh Guid from the parameterless constructor before
            // AssignData copies this point's data into it.
            var connectionPoint = new SPConnectionPoint();
            connectionPoint.AssignData(this);
            return connectionPoint;
        }

        /// <summary>
        /// Assign from another entity
        /// </summary>
        /// <returns>nothing</returns>
        public override void AssignData(object anObj, AssignDataType assignType)
        {
            // The base copy runs before the type check, so when anObj is not an SPConnectionPoint
            // the base data has already been assigned by the time the exception is thrown.
            base.AssignData(anObj, assignType);

            SPConnectionPoint ConType = anObj as SPConnectionPoint;
            if (ConType == null)
            {
                throw new Exception("ConnectionPoint.AssignData anObj is not a ConnectionPoint");
            }
        }

        /// <summary>
        /// Specifies how to read an object from xml
        /// </summary>
        /// <param name="reader">source to deserialize from</param>
        public override void ReadXml(XmlReader reader)
        {
            var extendedReader = reader as XmlExtendedReader;
            // Base fields are read before the Guid element, matching the order WriteXml writes
            // them.
            base.ReadXml(reader);
            _Guid = extendedReader.ReadGuid("Guid");
            // A Guid that reads back as Guid.Empty is replaced by a new one, so the point still
            // ends up with a non-empty identifier.
            if (_Guid == System.Guid.Empty)
            {
                _Guid = System.Guid.NewGuid();
            }
        }

        /// <summary>
        /// Specifies how to store an object as xml
        /// </summary>
        /// <param name="writer">destination to serialize to</param>
        public override void WriteXml(XmlWriter writer)
        {
            var extendedWriter = writer as XmlExtendedWriter;
            // Base data is written first and the Guid last; ReadXml depends on this order.
            base.WriteXml(writer);
            extendedWriter.WriteValue("Guid", _Guid);
        }
        #endregion


        #region BaseEntity Functions

        public override void Move(T3DVector offset, int grip)
        {
            // AfterMove runs only after the base has applied the offset, so it sees the moved
            // coordinates.
            base.Move(offset, grip);
            AfterMove();
        }

        public override bool Edit(ToolManager manager, List<BaseEntity> group, IViewObject editViewObj, int grip)
        {
            // Editing goes to the connection point dialog for the whole selected group, with the
            // owner passed along; the dialog's bool result is returned unchanged.
            return frmEditConnectionPointDlg.Execute(AppUtils.MainForm, Owner, group);
        }

        public override string CopyText()
        {
            // Tab-separated X, Y and Z with three decimals, for example "12.500\t3.000\t-40.250".
            return string.Format("{0:f3}\t{1:f3}\t{2:f3}", _Coords.X, _Coords.Y, _Coords.Z);
        }

        public override void AddInformation(List<string> info, int grip)
        {
            // Lines are added as label, coordinates, nominal time with no decimals and mean time
            // with two, and the base class's lines follow after them.
            info.Add(strResources.stConnPoint);
            info.Add(UIEditControlsMgr.ShowCoords(null, Coords.X, Coords.Y, Coords.Z));
            info.Add("Nominal time " + _NominalTime.ToString("f0"));
            info.Add("Mean time " + _MeanTime.ToString("f2"));

            base.AddInformation(info, grip);
        }

        public override string GetStatusString()
        {
            return strResources.stConnPoint;
        }

        public override IViewObject GetViewObject(IDataView viewer)
        {
            // Only an OpenGL viewer gets a view object; every other viewer gets null.
            if (viewer is EVOpenGLControl)
            {
                return new SPConnPointViewObj(this, viewer);
            }
            return null;
        }

        public override void DeleteSelector(RMLibrary.RMISSelector selector)
        {
            // go through ties and have them delete 
            for (int loop = _ForwardTies.Count - 1; loop >= 0; --loop)
            {
                // Only ties that are SPTie and point at this exact selector are deleted; other
                // forward ties are kept.
                if (_ForwardTies[loop] is SPTie && (_ForwardTies[loop] as SPTie).Selector == selector)
                {
                    _ForwardTies[loop].Delete(true, false);
                }
            }
        }

        /// <summary>
        /// Print support
        /// </summary>
        /// <param name="gr">graphics object to use</param>
        /// <param name="rect">size of current page</param>
        /// <param name="viewport">viewport information</param>
        /// <param name="screenPrint">true if screen print; false if full scale print</param>
        /// <returns>nothing</returns>
        public override void PrintRender(Graphics gr, Rectangle rect, IScalePrintViewport viewport, float screenPrint)
        {
            // In black and white mode both line and text print black; otherwise the line takes the
            // layer colour and the text is red.
            Color linecolor = (viewport.BlackAndWhite) ? Color.Black : _Layer.LayerColor;
            Color textcolor = (viewport.BlackAndWhite) ? Color.Black : Color.Red;

            using (Pen linePen = new Pen(linecolor))
            {
                using (Brush brush = new SolidBrush(linecolor))
                {
                    Point pt = viewport.WorldToRect(_Coords, rect);
                    // The 5 by 5 rectangle starts 2 units left and above the point, so the dot
                    // roughly centres on it.
                    gr.DrawEllipse(linePen, new RectangleF(pt.X - 2, pt.Y - 2, 5.0f, 5.0f));
                    gr.FillEllipse(brush, new RectangleF(pt.X - 2, pt.Y - 2, 5.0f, 5.0f));

                    // do text
                    if (_Layer.ShowLabels && Owner is SPUGBlast)
                    {
                        // name
                        TextBlock leftBlock = TextBlock.CreateLeftBlock();
                        // Labels are printed only when the owner is an SPUGBlast.
                        SPUGBlast blast = Owner as SPUGBlast;
                        if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.SurfaceNominal))
                        {
                            // Times at or above MAX_FIRING_TIME print as " - " instead of a
                            // number.
                            if (_NominalTime >= MAX_FIRING_TIME)
                                leftBlock.Add(" - ", textcolor, Color.White);
                            else
                                leftBlock.Add(_NominalTime.ToString("F0"), textcolor, Color.White);
                        }

                        TextBlock rightBlock = TextBlock.CreateRightBlock();
                        if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Elevation))
                            rightBlock.Add(UIEditControlsMgr.DecimalFormatStr("COORD", _Coords.Z, UnitType.Length), linecolor, Color.White);

                        Point txtPt = viewport.WorldToRect(_Coords, rect);

                        // The label offsets are half a character's size scaled by the manager's
                        // offsets; for example a width of 8 and TextXOffset 1.5 give 8 * 1.5 / 2 =
                        // 6. The right block uses the negated X offset, so it mirrors the left.
                        SizeF fontSize = gr.MeasureString("A", viewport.TextPrintFont);
                        int xOffset = Convert.ToInt32((fontSize.Width * Convert.ToSingle(blast.HoleVisibilityMgr.TextXOffset)) / 2);
                        int yOffset = Convert.ToInt32((fontSize.Height * Convert.ToSingle(blast.HoleVisibilityMgr.TextYOffset)) / 2);

                        leftBlock.PrintRender(gr, viewport, txtPt, xOffset, yOffset, blast.HoleVisibilityMgr.TextAngle);
                        rightBlock.PrintRender(gr, viewport, txtPt, -xOffset, yOffset, blast.HoleVisibilityMgr.TextAngle);
                    }
                }
            }
        }

        /// <summary>
        /// Override of Visibility checking mechanism to cater for SPUG Hole Visibility
        /// </summary>
        /// <returns>true if visible</returns>
        public override bool IsVisible()
        {
            // Inside an SPUGBlast the point must pass both the base check and the blast's hole
            // visibility for its hole type; with any other owner, or none, only the base check
            // applies.
            if (Owner != null)
            {
                if (Owner is SPUGBlast SPBlast)
                {
                    return base.IsVisible() && SPBlast.HoleVisibilityMgr.IsHoleVisible(GetHoleType());
                }
            }
            return base.IsVisible();
        }
        #endregion
    }
}
