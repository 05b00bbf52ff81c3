using System;
using System.Drawing;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using Galmevo.EVLibrary.TextPrinter.Graphics;
using Galmevo.WinForms;
using OpenTK.Graphics.OpenGL;

namespace Galmevo.EVLibrary.Entities
{
    /// <summary>
    /// A measured distance: a line from Coords to EndCoords with arrow heads at both ends and the
    /// length written at its middle.
    /// </summary>
    [XSerializable]
    public class EVDimensionClass : SimpleLineClass, ICoordinate
    {
        /// <summary>
        /// Arrow head length, rake (half width over length) and text height of the DXF export.
        /// </summary>
        public const double DXF_HEAD_SIZE = 1.0;
        public const double DXF_HEAD_RAKE = 0.25;
        public const double DXF_TEXT_HEIGHT = 1.0;

        public EVDimensionClass()
        {
        }

        public EVDimensionClass(T3DVector start, T3DVector end, ILayer layer) : base(start, end, layer)
        {
        }

        public T3DVector Coords => _StartCoords;

        public string DistanceText => UIEditControlsMgr.ShowMeasure("{0}{1}", Length);

        public override IViewObject GetViewObject(IDataView viewer) => new EVDimensionViewObj(this, viewer);

        public override string CopyText() => DistanceText;
    }
}

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Draws an EVDimensionClass: the line, a head at each end (sized in pixels) and the length.
    /// </summary>
    public class EVDimensionViewObj : EVSimpleLineViewObj
    {
        const double HEAD_PIXELS = 10;
        Entities.EVDimensionClass _Dimension => (Entities.EVDimensionClass)Entity;

        public EVDimensionViewObj(Entities.EVDimensionClass dimension, IDataView viewer) : base(dimension, viewer)
        {
        }

        public override void Draw(Set<ViewObjectMode> mode)
        {
            base.Draw(mode);
            T3DVector dir = _Dimension.EndCoords - _Dimension.StartCoords;
            double length = dir.Magnitude();
            if (length <= 0)
                return;
            dir.Scale(1 / length);
            double head = Math.Min(HEAD_PIXELS / glControl.PixelsPerMetre(), length / 3);
            T3DVector side = T3DVector.CrossProduct(dir, glControl.ScreenNormal);
            side.Normalize();
            side.Scale(head * Entities.EVDimensionClass.DXF_HEAD_RAKE * 2);
            GL.Begin(PrimitiveType.Lines);
            foreach (var end in new[] { (_Dimension.EndCoords, -1.0), (_Dimension.StartCoords, 1.0) })
            {
                T3DVector back = end.Item1 + dir * (head * end.Item2);
                GL.Vertex3(glControl.WorldToVector3(end.Item1));
                GL.Vertex3(glControl.WorldToVector3(back + side));
                GL.Vertex3(glControl.WorldToVector3(end.Item1));
                GL.Vertex3(glControl.WorldToVector3(back - side));
            }
            GL.End();
            Color color = glControl.GetColor(Layer.LayerColor);
            glControl.DrawString(_Dimension.DistanceText, T3DVector.FindIntermediate(_Dimension.StartCoords, _Dimension.EndCoords, 0.5),
                color, null, Math.PI / 2 - _Dimension.Bearing, TextAlignment.Center, TextAlignment.Far);
        }
    }
}
