/*
 * Holds one coordinate with an optional text label, and renders it to screen, print, DXF and the
 * clipboard. Moving by grip or by transform changes the coordinate vector in place and then
 * invalidates the display. EVPointViewObj chooses its screen symbol from the layer's PointStyle,
 * while printing always uses a small cross unless the style is lpsNone. XML reading and writing
 * and the undo copy carry both the coordinate and the label.
 */
using System.Collections.Generic;
using System.Xml;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using QuateLio;

namespace Galmevo.EVLibrary.Entities
{
    /// <summary>
    /// A survey point: one coordinate, drawn in its layer's point style.
    /// </summary>
    [XSerializable]
    public class PointClass : BaseEntity, ICoordinate
    {
        T3DVector _Coords = new T3DVector();

        public PointClass()
        {
        }

        public PointClass(T3DVector coords, ILayer layer)
        {
            // The coordinate is copied, so the point does not share its vector with the caller.
            _Coords = new T3DVector(coords);
            Layer = layer;
        }

        public T3DVector Coords => _Coords;
        /// <summary>
        /// A tag shown beside the point when its layer shows labels.
        /// </summary>
        public string DisplayText { get; set; }

        /// <summary>
        /// A point has one grip, its own coordinate vector; any other index gives null.
        /// </summary>
        public override int GripCount() => 1;
        public override T3DVector GetGrip(int grip) => grip == 0 ? _Coords : null;

        public override void Move(T3DVector offset, int grip)
        {
            // Every grip index moves the same single coordinate. The undo mark is taken before the
            // vector changes.
            Owner?.UndoManager.MarkForEditUndo(this);
            _Coords.AddVector(offset);
            MovedFlag = true;
            InvalidateDisplay();
        }

        public override void TransformMove(T3DTransform aMoveTrans, double scale, double angle, T3DTransform rotate, bool provUndo)
        {
            // The base handles its own part first; then the transform is applied in place to the
            // coordinate. The scale and angle arguments are not used here.
            base.TransformMove(aMoveTrans, scale, angle, rotate, provUndo);
            aMoveTrans.ApplyTransform(_Coords);
            InvalidateDisplay();
        }

        public override IViewObject GetViewObject(IDataView viewer) => new EVPointViewObj(this, viewer);

        public override bool WriteDXF(System.Text.StringBuilder sb, int bestColor)
        {
            // Each point becomes exactly one DXF POINT entity, so this always reports that
            // something was written.
            EVDxfHelper.WriteEntityAt(sb, "POINT", this, bestColor, _Coords);
            return true;
        }

        /// <summary>
        /// Prints a cross (no mark for the layer's no-point style) with the label beside it.
        /// </summary>
        public override void PrintRender(System.Drawing.Graphics gr, System.Drawing.Rectangle rect, IScalePrintViewport viewport, float screenPrint)
        {
            // The world coordinate is converted to a pixel position inside the printed rectangle.
            System.Drawing.Point p = viewport.WorldToRect(_Coords, rect);
            System.Drawing.Color color = viewport.CheckPrintColor(GetColor(false, viewport.UseLayerColor));
            using (System.Drawing.Pen pen = new System.Drawing.Pen(color))
            {
                // With no layer, the style comparison is against null, so the cross is still
                // drawn.
                if (_Layer?.PointStyle != BaseLayer.LayerPointStyle.lpsNone)
                {
                    // Each arm reaches 3 pixels from the centre, giving a 7 by 7 pixel cross.
                    gr.DrawLine(pen, p.X - 3, p.Y, p.X + 3, p.Y);
                    gr.DrawLine(pen, p.X, p.Y - 3, p.X, p.Y + 3);
                }
                // With no layer, labels are shown. The text starts 4 pixels right of the point,
                // just clear of the cross arm.
                if ((_Layer?.ShowLabels ?? true) && !string.IsNullOrWhiteSpace(DisplayText))
                    gr.DrawString(DisplayText, viewport.TextPrintFont, pen.Brush, p.X + 4, p.Y);
            }
        }

        /// <summary>
        /// Gives one tab-separated X, Y, Z line with no line ending; the numbers use the current
        /// culture's format.
        /// </summary>
        public override string CopyText() => string.Format("{0}\t{1}\t{2}", _Coords.X, _Coords.Y, _Coords.Z);

        public override void AssignData(object anObj, UndoManager.AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            // The vector is overwritten in place, so references already held to it stay valid.
            _Coords.AssignData(((PointClass)anObj)._Coords);
            DisplayText = ((PointClass)anObj).DisplayText;
        }

        public override object Clone()
        {
            PointClass copy = (PointClass)base.Clone();
            copy._Coords = new T3DVector(_Coords);
            return copy;
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            _Coords = (T3DVector)((XmlExtendedReader)reader).ReadObjectValue("Coords");
            // A missing DisplayText reads back as null, matching WriteXml, which leaves it out
            // when it is null.
            DisplayText = ((XmlExtendedReader)reader).ReadString("DisplayText", null);
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            ((XmlExtendedWriter)writer).WriteValue("Coords", _Coords);
            // An empty string is still written, so it round-trips as empty rather than null.
            if (DisplayText != null)
                ((XmlExtendedWriter)writer).WriteValue("DisplayText", DisplayText);
        }
    }
}

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Draws a PointClass as its layer's point symbol.
    /// </summary>
    public class EVPointViewObj : EVBaseViewObject
    {
        Entities.PointClass _Point => (Entities.PointClass)Entity;

        public EVPointViewObj(Entities.PointClass point, IDataView viewer)
        {
            Entity = point;
            Viewer = viewer;
        }

        public override void Draw(Set<ViewObjectMode> mode)
        {
            System.Drawing.Color color = glControl.GetColor(Layer.LayerColor);
            OpenTK.Graphics.OpenGL.GL.Color3(color);
            DrawSymbol();
            // Labels follow the layer's ShowLabels setting; blank or whitespace text draws
            // nothing.
            if (Layer.ShowLabels && !string.IsNullOrWhiteSpace(_Point.DisplayText))
                glControl.DrawString(_Point.DisplayText, _Point.Coords.X, _Point.Coords.Y, _Point.Coords.Z, color);
        }

        void DrawSymbol()
        {
            // A style not named here falls to the default and is drawn as a cross; lpsNone draws
            // no symbol.
            switch (Layer.PointStyle)
            {
                case BaseLayer.LayerPointStyle.Dot:
                    glControl.DrawStandardPoint(_Point.Coords);
                    break;
                case BaseLayer.LayerPointStyle.Square:
                    glControl.DrawStandardSquare(_Point.Coords);
                    break;
                case BaseLayer.LayerPointStyle.Triangle:
                    glControl.DrawStandardTriangle(_Point.Coords);
                    break;
                case BaseLayer.LayerPointStyle.lpsNone:
                    break;
                default:
                    glControl.DrawStandardCross(_Point.Coords);
                    break;
            }
        }

        public override void DrawForPicking()
        {
            if (Layer.Frozen)
                return;
            glControl.AddSelectName(this);
            // Picking always uses a square, whatever the style, so a point drawn with no symbol
            // can still be selected.
            glControl.DrawStandardSquare(_Point.Coords);
        }

        public override void DrawDragOutline(T3DVector offset)
        {
            OpenTK.Graphics.OpenGL.GL.Color3(glControl.GetColor(Layer.LayerColor));
            // The drag preview is a cross at the point's position plus the drag offset.
            glControl.DrawStandardCross(_Point.Coords + offset);
        }

        public override void DrawStretchOutline(int gripIndex, T3DVector offset)
        {
            // With a single grip, stretching is the same as dragging the whole point.
            DrawDragOutline(offset);
        }

        /// <summary>
        /// Only grip 0 exists, so only it can be joined to.
        /// </summary>
        public override bool CanJoin(int grip, EVBaseViewObject movingObject) => grip == 0;
    }
}
