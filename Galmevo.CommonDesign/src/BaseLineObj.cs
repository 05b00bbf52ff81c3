using System;
using System.Xml;
using Calnoza.Utils.IO;
using Galmevo.EVLibrary;
using static QuateLio.UndoManager;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// An entity that is a straight line from StartCoords to EndCoords (a row, a baseline), with
    /// a grip at each end. Its horizontal angle is the bearing of the line, clockwise from north.
    /// </summary>
    public abstract class BaseLineObj : BaseEntity
    {
        private T3DVector _StartCoords = new T3DVector();
        private T3DVector _EndCoords = new T3DVector();

        public T3DVector StartCoords => _StartCoords;
        public T3DVector EndCoords => _EndCoords;

        /// <summary>The bearing of the line from start to end (radians).</summary>
        public double HorizontalAngle => _EndCoords.Sub(_StartCoords).HorzAngle();

        /// <summary>The bearing square to the line, to its right.</summary>
        public double HorizontalAnglePlus90()
        {
            return HorizontalAngle + Math.PI / 2.0;
        }

        /// <summary>
        /// The line's local frame: origin at the start, X along the line, Z up; Transform takes a
        /// local point to world coordinates and Invert a world point to local ones.
        /// </summary>
        public T3DTransform MakeLCSTransform()
        {
            T3DTransform lcs = new T3DTransform();
            lcs.RotateAboutZ(Math.PI / 2.0 - HorizontalAngle);
            lcs.Translate(_StartCoords);
            lcs.ReadyToUse();
            return lcs;
        }

        /// <summary>Records the line for undo before it is moved.</summary>
        public void StartMove()
        {
            Owner?.UndoManager.MarkForEditUndo(this);
        }

        public override int GripCount()
        {
            return 2;
        }

        public override T3DVector GetGrip(int grip)
        {
            return grip == 0 ? _StartCoords : _EndCoords;
        }

        public override T3DVector GetOrigin()
        {
            return _StartCoords;
        }

        public override void TransformMove(T3DTransform aMoveTrans, double scale, double angle, T3DTransform rotate, bool provUndo)
        {
            base.TransformMove(aMoveTrans, scale, angle, rotate, provUndo);
            aMoveTrans.ApplyTransform(_StartCoords);
            aMoveTrans.ApplyTransform(_EndCoords);
        }

        public override void AssignData(object anObj, AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            if (anObj is BaseLineObj line)
            {
                _StartCoords.AssignData(line._StartCoords);
                _EndCoords.AssignData(line._EndCoords);
            }
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            XmlExtendedReader r = reader as XmlExtendedReader;
            r.ReadWrapper();
            _StartCoords = (T3DVector)r.ReadObjectValue("StartCoords") ?? new T3DVector();
            _EndCoords = (T3DVector)r.ReadObjectValue("EndCoords") ?? new T3DVector();
            r.EndWrapper();
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteWrapper("BaseLineObj");
            w.WriteValue("StartCoords", _StartCoords);
            w.WriteValue("EndCoords", _EndCoords);
            w.EndWrapper();
        }
    }
}
