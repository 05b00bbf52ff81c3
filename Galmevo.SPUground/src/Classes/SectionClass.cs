/*
 * Models a section line on a plan, given by a start and end point, and builds an orthographic view
 * that looks at the line side-on. GetViewport centres on the line's midpoint with the view
 * direction perpendicular to the line. GetDefaultView fits the scale to a vertical square around
 * the line, and GetRingView returns that fitted view. Only the two points go to XML, so after
 * loading, the owner must be restored with SetOwner.
 */
using Galmevo.EVLibrary;
using Galmevo.SPUground.Entities;
using QuateLio;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;

namespace Galmevo.SPUground.Classes
{
    [XSerializable]
    public class SectionClass : IXmlSerializable, ICloneable, IRingViewable
    {
        /// <summary>
        /// Not restored by ReadXml; Move reads Plan.Elevation, so the owner must be set before a
        /// loaded section is moved.
        /// </summary>
        private SPUGPlanClass _Owner;
        /// <summary>
        /// Flips the side the section is viewed from in GetViewport; AssignData copies it, but it
        /// is not written to XML.
        /// </summary>
        private bool _ReverseView = false;
        public T3DVector StartPt { get; set; } = new T3DVector();
        public T3DVector EndPt { get; set; } = new T3DVector();

        public SectionClass() { }
        public SectionClass(SPUGPlanClass owner, T3DVector start, T3DVector end)
        {
            _Owner = owner;
            StartPt = new T3DVector(start);
            EndPt = new T3DVector(end);
        }

        public SPUGPlanClass Plan
        {
            get { return _Owner; }
        }

        public void SetOwner(SPUGPlanClass plan)
        {
            _Owner = plan;
        }

        /// <summary>
        /// Returns all the grips of the object
        /// </summary>
        /// <returns></returns>
        public IEnumerable<T3DVector> Grips()
        {
            yield return StartPt;
            yield return EndPt;
        }

        /// <summary>
        /// Moves the section by the specified offset
        /// </summary>
        /// <param name="offset"></param>
        public void Move(T3DVector offset)
        {
            // Z is reset to the plan elevation after each shift, so the vertical part of the
            // offset is dropped; e.g. an offset of (10, 0, 3) on a plan at elevation 100 leaves
            // both points at Z = 100.
            StartPt.AddVector(offset);
            StartPt.Z = Plan.Elevation;
            EndPt.AddVector(offset);
            EndPt.Z = Plan.Elevation;
        }

        /// <summary>
        /// Returns the corners of a vertical rectangle through the section line,
        /// extending half the section length above and below it
        /// </summary>
        /// <returns></returns>
        private IEnumerable<T3DVector> BoundingPolygon()
        {
            // For a section 20 long, the rectangle runs from 10 above to 10 below the line, a 20
            // by 20 square in the line's vertical plane.
            double size = (EndPt - StartPt).Magnitude();
            yield return new T3DVector(StartPt.X, StartPt.Y, StartPt.Z + size / 2);
            yield return new T3DVector(EndPt.X, EndPt.Y, EndPt.Z + size / 2);
            yield return new T3DVector(EndPt.X, EndPt.Y, EndPt.Z - size / 2);
            yield return new T3DVector(StartPt.X, StartPt.Y, StartPt.Z - size / 2);
        }

        private EVOpenGLControlState GetDefaultView(SizeF size)
        {
            EVOpenGLControlState viewport = GetViewport();
            T3DTransform trans = viewport.GetTransform();
            T3DRectPrism boundingRect = new T3DRectPrism();
            foreach (T3DVector pt in BoundingPolygon())
            {

                boundingRect.Include(trans.Transform(pt));
            }

            // The starting scale of 5 is also the floor applied at the end. Example: for a size of
            // 800x600 with extents X 40 and Y 20, 40/800 = 0.05 exceeds 20/600 = 0.033, so scale =
            // 40 * 1.1 * 600 / 800 = 33. An empty size keeps 5.
            double scale = 5.0;
            double defaultScale = scale;
            if (!size.IsEmpty)
            {

                if (size.Width > size.Height)
                {
                    if (boundingRect.XExtent / size.Width > boundingRect.YExtent / size.Height)
                    {
                        scale = boundingRect.XExtent * 1.1 * size.Height / size.Width;
                    }
                    else
                    {
                        scale = boundingRect.YExtent * 1.1;
                    }
                }
                else
                {
                    if (boundingRect.XExtent / size.Width > boundingRect.YExtent / size.Height)
                    {
                        scale = boundingRect.XExtent * 1.1;
                    }
                    else
                    {
                        scale = boundingRect.YExtent * 1.1 * size.Width / size.Height;
                    }

                }
            }

            viewport.OrthoScale = Math.Max(scale, defaultScale);
            return viewport;
        }

        public EVOpenGLControlState GetViewport()
        {
            T3DVector eyeLine = this.EndPt - this.StartPt;
            eyeLine.Normalize();

            //  The view direction is 90 degrees anticlockwise from the eyeline vector
            T3DVector xpos = new T3DVector(-eyeLine.Y, eyeLine.X, 0);

            T3DVector zneg = T3DVector.ZUnitVector;
            // For a line along +X, xpos is (0, 1, 0), or (0, -1, 0) when the view is reversed.
            if (_ReverseView)
            {
                xpos.Scale(-1);
            }
            return EVOpenGLControlState.SetFromWorldCentre(0.5 * (this.StartPt + this.EndPt), xpos, zneg, 5000);
        }

        public T3DTransform GetTransform()
        {
            EVOpenGLControlState viewport = this.GetViewport();
            return viewport.GetTransform();
        }


        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Expects an XmlExtendedReader; only the points are read, leaving the owner and view flag
        /// unchanged.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            XmlExtendedReader xreader = reader as XmlExtendedReader;
            StartPt = (T3DVector)xreader.ReadObjectValue("StartPt");
            EndPt = (T3DVector)xreader.ReadObjectValue("EndPt");
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            XmlExtendedWriter xwriter = writer as XmlExtendedWriter;
            xwriter.WriteValue("StartPt", StartPt);
            xwriter.WriteValue("EndPt", EndPt);

        }

        /// <summary>
        /// The copy shares the same owning plan and view flag, while the point values are copied
        /// into the copy's own point objects.
        /// </summary>
        public object Clone()
        {
            SectionClass copy = new SectionClass();
            copy.AssignData(this, UndoManager.AssignDataType.BASICEDIT);
            return copy;
        }

        public void AssignData(object anObj, UndoManager.AssignDataType assignType)
        {
            SectionClass src = anObj as SectionClass;
            // Any other type, including null, is refused.
            if (src == null)
            {
                throw new ArgumentException("Attempted AssignData from non SectionClass object");
            }
            _Owner = src._Owner;
            _ReverseView = src._ReverseView;

            this.StartPt.AssignData(src.StartPt);
            this.EndPt.AssignData(src.EndPt);

        }

        /// <summary>
        /// Besides flipping the flag for later GetViewport calls, this changes the given viewport
        /// in place. Its eye line is turned 180 degrees about its up vector, and the eye is placed
        /// at the view centre plus that turned line.
        /// </summary>
        public void ToggleViewDirection(EVOpenGLControlState viewport)
        {
            _ReverseView = !_ReverseView;


            T3DVector eyeLine = T3DVector.FromVector3(viewport.EyeLine);
            T3DVector workingUpDir = T3DVector.FromVector3(viewport.EyeUpVector);
            T3DVector centerPoint = T3DVector.FromVector3(viewport.CentreView);

            eyeLine.Rotate(workingUpDir, Math.PI);

            viewport.EyePoint = centerPoint.Add(eyeLine).ToVector3();
        }
        /// <summary>
        /// Get the view state required to view this section in a ring view suitable for GL rendering
        /// </summary>
        /// <param name="size">The size of the rendered output</param>
        /// <param name="mode">Not used.  Used to specify what view is required</param>
        /// <returns></returns>
        public EVOpenGLControlState GetRingView(SizeF size, int mode = 0)
        {
            return GetDefaultView(size);
        }

    }
}
