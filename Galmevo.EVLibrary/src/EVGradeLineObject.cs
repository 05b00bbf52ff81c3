/*
 * Draws a sloped reference line through the view's centre and saves its grade and colour as XML
 * values. Draw takes the screen's right direction flattened to plan, then offsets both ends by
 * equal horizontal and vertical amounts so the slope is Grade percent.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using OpenTK.Graphics.OpenGL;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// A reference line of constant grade drawn across the view through its centre: it runs along
    /// the screen's horizontal direction and rises Grade percent of its horizontal run.
    /// </summary>
    [XSerializable]
    public class EVGradeLineObject : IXmlSerializable
    {
        public double Grade { get; set; } = 1.0;
        public Color LineColor { get; set; } = Color.Magenta;

        public void Draw(EVOpenGLControl control)
        {
            T3DVector centre = control.WorldCentre;
            T3DVector right = T3DVector.CrossProduct(control.UpVector, control.ScreenNormal);
            // Dropping Z keeps the run horizontal, so the rise added below alone sets the slope.
            right.AssignValues(right.X, right.Y, 0);
            // When the screen's right direction is vertical there is no horizontal run, so nothing
            // is drawn.
            if (right.Magnitude() < 1e-9)
                return;
            right.Normalize();
            double half = control.ViewportXScale();
            // With half 50 and Grade 1, the ends are 100 apart in plan and 1 apart in height,
            // which is a 1% grade.
            T3DVector rise = new T3DVector(0, 0, half * Grade / 100);
            GL.Color3(control.GetColor(LineColor));
            GL.LineWidth(1);
            GL.Begin(PrimitiveType.Lines);
            GL.Vertex3(control.WorldToVector3(centre - right * half - rise));
            GL.Vertex3(control.WorldToVector3(centre + right * half + rise));
            GL.End();
        }

        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader xreader = (XmlExtendedReader)reader;
            Grade = xreader.ReadDouble("Grade", 1.0);
            // The colour is stored as one ARGB integer, so alpha survives a write and read.
            LineColor = Color.FromArgb(xreader.ReadInt("LineColor", Color.Magenta.ToArgb()));
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter xwriter = (XmlExtendedWriter)writer;
            xwriter.WriteValue("Grade", Grade);
            xwriter.WriteValue("LineColor", LineColor.ToArgb());
        }
    }
}
