/*
 * Wraps an OpenGL control as a print viewport. Font, colour, scale and clip settings pass straight
 * through to the control's own IScalePrintViewport implementation, while the mapping from model
 * coordinates to a printed rectangle is done here. SetPrintScale must run before WorldToRect,
 * because it fills the per-axis factors that WorldToRect multiplies by. Until then both factors
 * are zero and every point lands on the rectangle's centre.
 */
using Galmevo.EVLibrary;
using System;
using System.Linq;
using System.Drawing;

namespace Galmevo.SPUground.Forms
{
	public class LayoutViewViewport : IScalePrintViewport
	{
		readonly EVOpenGLControl _GlControl;
		readonly T3DRectPrism _Extents;
		double _xScale;
		double _yScale;
		/// <summary>
		/// Read once in the constructor, so a later view change on the control does not reach an
		/// existing viewport.
		/// </summary>
		readonly EVOpenGLControl.ViewType _ViewType;

		public LayoutViewViewport(EVOpenGLControl glControl, T3DRectPrism extents)
		{
			_GlControl = glControl;
			_Extents = extents;
			_ViewType = _GlControl.GetCurrentViewType();
		}

        public Font TextPrintFont
        {
			get=> ((IScalePrintViewport)_GlControl).TextPrintFont;
			set=> ((IScalePrintViewport)_GlControl).TextPrintFont = value;
        }
        public double UserScale => ((IScalePrintViewport)_GlControl).UserScale;

        public double PrintScale => ((IScalePrintViewport)_GlControl).PrintScale;

        public double ZRotateAngle => ((IScalePrintViewport)_GlControl).ZRotateAngle;

        public bool BlackAndWhite 
			{ get => ((IScalePrintViewport)_GlControl).BlackAndWhite;
				set => ((IScalePrintViewport)_GlControl).BlackAndWhite = value; }
        public bool UseLayerColor 
			{ get => ((IScalePrintViewport)_GlControl).UseLayerColor;
				set => ((IScalePrintViewport)_GlControl).UseLayerColor = value; }

        public double NearClip => ((IScalePrintViewport)_GlControl).NearClip;

        public double FarClip => ((IScalePrintViewport)_GlControl).FarClip;

        public Color CheckPrintColor(Color color)
        {
			return ((IScalePrintViewport)_GlControl).CheckPrintColor(color);
        }

        public void SetPrintRegion(Rectangle screenRect, Rectangle marginBounds, double pageHeightmm)
        {
        }

        /// <summary>
        /// Calculates the print scale, i.e. the scale factor to convert between world (model) coordinates and paper (device) coordinates.
        /// </summary>
        public void SetPrintScale(double printScale, Size paperSize)
        {
            // Plan view lies along the axes as WorldToRect maps it, so the page width is matched to
            // the X extent and the page height to the Y extent, as in the IS60 and IS240 views.
            switch (_ViewType)
            {
                case EVOpenGLControl.ViewType.PLAN:
                default:
                    // Each factor is page units per model unit. For example, a width of 800 over
                    // an XExtent of 200 gives 4 before the shrink below.
                    _xScale = paperSize.Width / _Extents.XExtent;
                    _yScale = paperSize.Height / _Extents.YExtent;
                    break;

                case EVOpenGLControl.ViewType.IS60:
                case EVOpenGLControl.ViewType.IS240:
                    _xScale = paperSize.Width / _Extents.XExtent;
                    _yScale = paperSize.Height / _Extents.YExtent;
                    break;

                case EVOpenGLControl.ViewType.IS120:
                case EVOpenGLControl.ViewType.IS300:
                    // These views place model Y across the page in WorldToRect, so the page width
                    // is matched to the Y extent and the page height to the X extent.
                    _xScale = paperSize.Width / _Extents.YExtent;
                    _yScale = paperSize.Height / _Extents.XExtent;
                    break;
            }

            // Shrinks the drawing so it doesn't fill the page. For example, 4 becomes 3.2, so a
            // 200-unit extent spans 640 of 800 page units and leaves 80 on each side once centred.
            _xScale *= 0.8;
            _yScale *= 0.8;

        }

        public Point WorldToRect(T3DVector coords, Rectangle rect)
        {
            // Offsets are measured from the centre of the extents, so that centre always maps to
            // the centre of the target rectangle.
            var extentsCentre = _Extents.Centre();
            Point screenCentre = new Point((rect.Left + rect.Right) / 2, (rect.Top + rect.Bottom) / 2);

            //adjust calculation according to the view
            double xcentre;
            double ycentre;
            switch (_ViewType)
            {
                case EVOpenGLControl.ViewType.PLAN:
                case EVOpenGLControl.ViewType.IS60:
                default:
                    xcentre = coords.X - extentsCentre.X;
                    // Model Y is subtracted from the centre because screen Y grows downward.
                    ycentre = extentsCentre.Y - coords.Y;
                    break;

                case EVOpenGLControl.ViewType.IS120:
                    // Model Y drives the horizontal axis here, and both offsets are negated.
                    xcentre = extentsCentre.Y - coords.Y;
                    ycentre = extentsCentre.X - coords.X;
                    break;

                case EVOpenGLControl.ViewType.IS240:
                    // Both axes are reversed relative to plan, turning the picture half a turn.
                    xcentre = extentsCentre.X - coords.X;
                    ycentre = coords.Y - extentsCentre.Y;
                    break;

                case EVOpenGLControl.ViewType.IS300:
                    // This is the IS120 mapping with both signs reversed.
                    xcentre = coords.Y - extentsCentre.Y;
                    ycentre = coords.X - extentsCentre.X;
                    break;
            }

            // Example: coords (110, 50), centre (100, 60), both scales 3.2 and rectangle centre
            // (400, 300) in plan view give offsets 10 and 10, so the point is (432, 332).
            return new Point(
                Convert.ToInt32(xcentre * _xScale + screenCentre.X),
                Convert.ToInt32(ycentre * _yScale + screenCentre.Y));
        }

		/// <summary>
		/// Saves the current text print font so that it can be restored
		/// </summary>
		public void SaveTextPrintFont()
		{
			// Pairs with RestoreTextPrintFont; the control holds the saved font.
			_GlControl.SaveTextPrintFont();
		}

		/// <summary>
		/// Restores the current text print font from the saved value
		/// </summary>
		public void RestoreTextPrintFont()
		{
			_GlControl.RestoreTextPrintFont();
		}
	}
}
