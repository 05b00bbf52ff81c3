/*
 * Defines two text entities and the view objects that draw them. TextClass is placed in 3D by a
 * point, a facing normal and an up vector, and its height is in world units. It is printed to
 * scale and written to DXF with a rotation taken from its bearing. SimpleText is only a point and
 * a string, printed in the viewport's print font and drawn at its point. Each entity holds its own
 * T3DVector objects: Move and AssignData change them in place, while the constructors, Clone and
 * ReadXml replace them. GetViewObject builds the matching view object, which reads the entity back
 * through Entity to draw the text, a picking square and a drag cross.
 */
using System;
using System.Drawing;
using System.Xml;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using QuateLio;

namespace Galmevo.EVLibrary.Entities
{
    /// <summary>
    /// Text lying in a plane of the world: it starts at Coords, faces along Normal with its lines
    /// running square to UpVector, and its lines are TextSize world units high.
    /// </summary>
    [XSerializable]
    public class TextClass : BaseEntity, ICoordinate
    {
        T3DVector _Coords = new T3DVector();
        /// <summary>
        /// By default the text faces up the Z axis with Y as up, so its lines run along X in the XY
        /// plane.
        /// </summary>
        T3DVector _Normal = T3DVector.ZUnitVector;
        T3DVector _UpVector = T3DVector.YUnitVector;

        public TextClass()
        {
        }

        public TextClass(T3DVector coords, ILayer layer)
        {
            _Coords = new T3DVector(coords);
            Layer = layer;
        }

        public TextClass(T3DVector coords, T3DVector normal, T3DVector upVector, ILayer layer) : this(coords, layer)
        {
            // Goes through the property setters, which store new vectors built from the arguments.
            Normal = normal;
            UpVector = upVector;
        }

        public T3DVector Coords => _Coords;
        public string Text { get; set; } = "";
        public double TextSize { get; set; } = 1.0;
        public string FontName { get; set; } = "Arial";

        public T3DVector Normal
        {
            get { return _Normal; }
            // Stores a new vector rather than the caller's object, so the caller can go on using
            // its own.
            set { _Normal = new T3DVector(value); }
        }

        public T3DVector UpVector
        {
            get { return _UpVector; }
            set { _UpVector = new T3DVector(value); }
        }

        /// <summary>
        /// The bearing of the up vector, radians clockwise from north, 0 to 2 pi.
        /// </summary>
        public double Bearing
        {
            get
            {
                // Only the up vector's X and Y are used, so this is the bearing of its plan
                // direction: (0,1,z) gives 0 and (1,0,z) gives pi/2.
                double b = Math.Atan2(_UpVector.X, _UpVector.Y);
                return b < 0 ? b + 2 * Math.PI : b;
            }
        }

        public override int GripCount() => 1;
        /// <summary>
        /// The single grip is the anchor point; every other number yields null.
        /// </summary>
        public override T3DVector GetGrip(int grip) => grip == 0 ? _Coords : null;

        public override void Move(T3DVector offset, int grip)
        {
            // Undo state is recorded before the point moves; with no owner, nothing is recorded.
            Owner?.UndoManager.MarkForEditUndo(this);
            // Every grip value moves the one point.
            _Coords.AddVector(offset);
            MovedFlag = true;
            InvalidateDisplay();
        }

        public override void TransformMove(T3DTransform aMoveTrans, double scale, double angle, T3DTransform rotate, bool provUndo)
        {
            base.TransformMove(aMoveTrans, scale, angle, rotate, provUndo);
            // The point takes the full transform, but the normal and up vector are directions, so
            // they get only the rotation, and only when one is passed.
            aMoveTrans.ApplyTransform(_Coords);
            if (rotate != null)
            {
                rotate.ApplyTransform(_Normal);
                rotate.ApplyTransform(_UpVector);
            }
            InvalidateDisplay();
        }

        public override IViewObject GetViewObject(IDataView viewer) => new EVTextViewObj(this, viewer);

        /// <summary>
        /// Prints the text as the view draws it: hanging from Coords, TextSize high, along its up
        /// vector's direction on the paper.
        /// </summary>
        public override void PrintRender(Graphics gr, Rectangle rect, IScalePrintViewport viewport, float screenPrint)
        {
            // top is the anchor and bottom a point TextSize below it along the up vector's
            // direction, both mapped to paper pixels; their distance is the printed height and
            // their direction is the text's down direction.
            Point top = viewport.WorldToRect(_Coords, rect), bottom = viewport.WorldToRect(_Coords - _UpVector.Normalized() * TextSize, rect);
            // Plain pixel distance: top (100,50) and bottom (100,80) give a height of 30.
            float height = (float)Math.Sqrt((bottom.X - top.X) * (bottom.X - top.X) + (bottom.Y - top.Y) * (bottom.Y - top.Y));
            // Empty text prints nothing, and neither does text under a pixel tall, which also
            // keeps a zero size out of new Font.
            if (string.IsNullOrEmpty(Text) || height < 1)
                return;
            // The graphics state is saved so the translation and rotation below do not carry into
            // later drawing.
            var state = gr.Save();
            gr.TranslateTransform(top.X, top.Y);
            // Atan2 of the top-to-bottom vector is the screen angle of the text's down direction,
            // and subtracting 90 degrees lines the drawing X axis up with the text line: bottom
            // straight below top gives 90 and a rotation of 0.
            gr.RotateTransform((float)(Math.Atan2(bottom.Y - top.Y, bottom.X - top.X) * 180 / Math.PI) - 90);
            // The font's size in pixels is set to the measured height, so the printed text follows
            // the view scale.
            using (Font font = new Font(FontName, height, GraphicsUnit.Pixel))
            using (Brush brush = new SolidBrush(viewport.CheckPrintColor(GetColor(false, viewport.UseLayerColor))))
                gr.DrawString(Text, font, brush, 0, 0);
            gr.Restore(state);
        }

        /// <summary>A TEXT at the point, its size high, turned from east by its bearing.</summary>
        public override bool WriteDXF(System.Text.StringBuilder sb, int bestColor)
        {
            // Group 40 is the text height, 1 the string and 50 the rotation in degrees
            // anticlockwise from the X axis.
            EVDxfHelper.WriteEntityAt(sb, "TEXT", this, bestColor, _Coords);
            EVDxfHelper.WriteGroup(sb, 40, UnitsMgr.Convert(TextSize, UnitType.Distance));
            EVDxfHelper.WriteGroup(sb, 1, Text.Trim());
            // Bearing runs clockwise from north, so 2 pi minus it, in degrees mod 360, gives the
            // anticlockwise angle of the text line: bearing 0 gives 0, and bearing pi/2 gives 270.
            EVDxfHelper.WriteGroup(sb, 50, (Math.PI * 2 - Bearing) * 180 / Math.PI % 360);
            return true;
        }

        public override string CopyText() => Text;
        public override string GetStatusString() => Text;

        public override void AssignData(object anObj, UndoManager.AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            // The cast throws if the source is not a TextClass; the vectors take the values in
            // place, and the strings and size are copied across.
            TextClass other = (TextClass)anObj;
            _Coords.AssignData(other._Coords);
            _Normal.AssignData(other._Normal);
            _UpVector.AssignData(other._UpVector);
            Text = other.Text;
            TextSize = other.TextSize;
            FontName = other.FontName;
        }

        public override object Clone()
        {
            // Gives the copy its own point, normal and up vector.
            TextClass copy = (TextClass)base.Clone();
            copy._Coords = new T3DVector(_Coords);
            copy._Normal = new T3DVector(_Normal);
            copy._UpVector = new T3DVector(_UpVector);
            return copy;
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            XmlExtendedReader xreader = (XmlExtendedReader)reader;
            // Replaces the vector objects, so grips fetched before reading no longer belong to the
            // text.
            _Coords = (T3DVector)xreader.ReadObjectValue("Coords");
            _Normal = (T3DVector)xreader.ReadObjectValue("Normal");
            _UpVector = (T3DVector)xreader.ReadObjectValue("UpVector");
            // The fallback values match the property initialisers.
            Text = xreader.ReadString("Text", "");
            TextSize = xreader.ReadDouble("TextSize", 1.0);
            FontName = xreader.ReadString("FontName", "Arial");
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter xwriter = (XmlExtendedWriter)writer;
            xwriter.WriteValue("Coords", _Coords);
            xwriter.WriteValue("Normal", _Normal);
            xwriter.WriteValue("UpVector", _UpVector);
            xwriter.WriteValue("Text", Text);
            xwriter.WriteValue("TextSize", TextSize);
            xwriter.WriteValue("FontName", FontName);
        }
    }

    /// <summary>
    /// A one-line label at a point, always drawn facing the screen.
    /// </summary>
    [XSerializable]
    public class SimpleText : BaseEntity, ICoordinate
    {
        T3DVector _Coords = new T3DVector();

        public SimpleText()
        {
        }

        public SimpleText(T3DVector coords, ILayer layer)
        {
            _Coords = new T3DVector(coords);
            Layer = layer;
        }

        public T3DVector Coords => _Coords;
        public string Text { get; set; } = "";

        /// <summary>
        /// One grip, the point; every other number yields null.
        /// </summary>
        public override int GripCount() => 1;
        public override T3DVector GetGrip(int grip) => grip == 0 ? _Coords : null;

        public override void Move(T3DVector offset, int grip)
        {
            // Undo state is recorded before the point moves, and every grip value moves it.
            Owner?.UndoManager.MarkForEditUndo(this);
            _Coords.AddVector(offset);
            MovedFlag = true;
            InvalidateDisplay();
        }

        public override IViewObject GetViewObject(IDataView viewer) => new EVSimpleTextViewObj(this, viewer);

        public override void PrintRender(Graphics gr, Rectangle rect, IScalePrintViewport viewport, float screenPrint)
        {
            // Uses the viewport's print font at the point's paper position, so unlike TextClass
            // its size does not follow the print scale.
            using (Brush brush = new SolidBrush(viewport.CheckPrintColor(GetColor(false, viewport.UseLayerColor))))
                gr.DrawString(Text, viewport.TextPrintFont, brush, viewport.WorldToRect(_Coords, rect));
        }
        public override string CopyText() => Text;
        public override string GetStatusString() => Text;

        public override void AssignData(object anObj, UndoManager.AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            // Both casts throw if the source is not a SimpleText; the point is copied in place.
            _Coords.AssignData(((SimpleText)anObj)._Coords);
            Text = ((SimpleText)anObj).Text;
        }

        public override object Clone()
        {
            SimpleText copy = (SimpleText)base.Clone();
            copy._Coords = new T3DVector(_Coords);
            return copy;
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            XmlExtendedReader xreader = (XmlExtendedReader)reader;
            // Replaces the point object rather than copying into it.
            _Coords = (T3DVector)xreader.ReadObjectValue("Coords");
            Text = xreader.ReadString("Text", "");
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter xwriter = (XmlExtendedWriter)writer;
            xwriter.WriteValue("Coords", _Coords);
            xwriter.WriteValue("Text", Text);
        }
    }
}

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Draws a TextClass as a texture in its own plane.
    /// </summary>
    public class EVTextViewObj : EVBaseViewObject
    {
        /// <summary>
        /// The constructor sets Entity to the TextClass, which this cast reads back.
        /// </summary>
        Entities.TextClass _Text => (Entities.TextClass)Entity;

        public EVTextViewObj(Entities.TextClass text, IDataView viewer)
        {
            Entity = text;
            Viewer = viewer;
        }

        public override void Draw(Set<ViewObjectMode> mode)
        {
            // Empty text draws nothing, but DrawForPicking still draws a square at the point, so
            // the entity stays selectable.
            if (string.IsNullOrEmpty(_Text.Text))
                return;
            // RenderText draws at GL coordinates, which are taken from the view's origin.
            using (Font font = new Font(_Text.FontName, 32))
                glControl.RenderText(_Text.Text, font, glControl.GetColor(Layer.LayerColor), _Text.Coords - glControl.Origin, _Text.Normal, _Text.UpVector,
                    _Text.TextSize, out double upSize, out T3DVector xAxis);
        }

        public override void DrawForPicking()
        {
            // Objects on frozen layers are left out of picking.
            if (Layer.Frozen)
                return;
            // The select name is added before the square, so hits on the square map back to this
            // view object.
            glControl.AddSelectName(this);
            glControl.DrawStandardSquare(_Text.Coords);
        }

        public override void DrawDragOutline(T3DVector offset)
        {
            // While dragging, only a cross at the moved point is drawn, not the text.
            glControl.DrawStandardCross(_Text.Coords + offset);
        }
    }

    /// <summary>
    /// Draws a SimpleText as screen text at its point.
    /// </summary>
    public class EVSimpleTextViewObj : EVBaseViewObject
    {
        Entities.SimpleText _Text => (Entities.SimpleText)Entity;

        public EVSimpleTextViewObj(Entities.SimpleText text, IDataView viewer)
        {
            Entity = text;
            Viewer = viewer;
        }

        public override void Draw(Set<ViewObjectMode> mode)
        {
            // Passes world coordinates as they are, unlike EVTextViewObj, which subtracts the view
            // origin before calling RenderText.
            if (!string.IsNullOrEmpty(_Text.Text))
                glControl.DrawString(_Text.Text, _Text.Coords.X, _Text.Coords.Y, _Text.Coords.Z, glControl.GetColor(Layer.LayerColor));
        }

        public override void DrawForPicking()
        {
            if (Layer.Frozen)
                return;
            // The same picking rule as EVTextViewObj: nothing on frozen layers, otherwise a named
            // square at the point.
            glControl.AddSelectName(this);
            glControl.DrawStandardSquare(_Text.Coords);
        }

        public override void DrawDragOutline(T3DVector offset)
        {
            glControl.DrawStandardCross(_Text.Coords + offset);
        }
    }
}
