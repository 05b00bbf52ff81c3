using System.Drawing;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace Galmevo.EVLibrary.Entities
{
    /// <summary>
    /// A line from StartCoords with an arrow head at EndCoords.
    /// </summary>
    [XSerializable]
    public class ArrowClass : SimpleLineClass
    {
        public ArrowClass()
        {
        }

        public ArrowClass(T3DVector start, T3DVector end, ILayer layer) : base(start, end, layer)
        {
        }

        /// <summary>
        /// Half the head's width, in pixels.
        /// </summary>
        public double HeadSize { get; set; } = 5;

        public override IViewObject GetViewObject(IDataView viewer) => new EVArrowViewObj(this, viewer);
    }
}

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Draws an ArrowClass: its shaft and a filled head at the end, sized in pixels.
    /// </summary>
    public class EVArrowViewObj : EVSimpleLineViewObj
    {
        Entities.ArrowClass _Arrow => (Entities.ArrowClass)Entity;

        public EVArrowViewObj(Entities.ArrowClass arrow, IDataView viewer) : base(arrow, viewer)
        {
        }

        public override void Draw(Set<ViewObjectMode> mode)
        {
            base.Draw(mode);
            T3DVector dir = _Arrow.EndCoords - _Arrow.StartCoords;
            double length = dir.Magnitude();
            if (length <= 0)
                return;
            double head = _Arrow.HeadSize * 2 / glControl.PixelsPerMetre();
            dir.Scale(1 / length);
            T3DVector side = T3DVector.CrossProduct(dir, glControl.ScreenNormal);
            side.Normalize();
            T3DVector back = _Arrow.EndCoords - dir * System.Math.Min(head * 2, length);
            GL.Begin(PrimitiveType.Triangles);
            GL.Vertex3(glControl.WorldToVector3(_Arrow.EndCoords));
            GL.Vertex3(glControl.WorldToVector3(back + side * head));
            GL.Vertex3(glControl.WorldToVector3(back - side * head));
            GL.End();
        }
    }
}
