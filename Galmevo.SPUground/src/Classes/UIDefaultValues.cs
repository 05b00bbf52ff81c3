/*
 * A serializable set of UI defaults: viewport state, hole visibility, grade line and grid objects,
 * a ring manager tree state string, a ring view Id and a ring-view flag. The properties only wrap
 * their backing fields. ReadXml and WriteXml move all seven values through the extended XML reader
 * and writer, using fixed element names in the same order.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using Galmevo.EVLibrary;

namespace Galmevo.SPUground.Classes
{
    [XSerializable()]
    public class UIDefaultValues : IXmlSerializable
    {
        private EVOpenGLControlState _ViewportState;
        /// <summary>
        /// Exposed as MainWindowState but serialized under the element name "ViewportState".
        /// </summary>
        public EVOpenGLControlState MainWindowState { get { return _ViewportState; } set { _ViewportState = value; } }

        private SPHoleVisibility _HoleVisibility;
        public SPHoleVisibility HoleVisibility { get { return _HoleVisibility; } set { _HoleVisibility = value; } }

        private EVGradeLineObject _GradeLineObject;
        public EVGradeLineObject GradeLineObject { get { return _GradeLineObject; } set { _GradeLineObject = value; } }

        private EVGridObject _GridObject;
        public EVGridObject GridObject { get { return _GridObject; } set { _GridObject = value; } }

        /// <summary>
        /// Starts as an empty string rather than null, and this value is the fallback passed to
        /// ReadString.
        /// </summary>
        private string _RingManagerTreeState = String.Empty;
        public string RingManagerTreeState { get { return _RingManagerTreeState; } set { _RingManagerTreeState = value; } }

        private Guid _RingViewId;
        public Guid RingViewId { get { return _RingViewId; } set { _RingViewId = value; } }

        private bool _InRingView;
        public bool InRingView { get { return _InRingView; } set { _InRingView = value; } }

        //---------------------------------------------------------------------------------------------------------------

        public UIDefaultValues()
        {
        }
        //---------------------------------------------------------------------------------------------------------------

        #region IXmlSerializable implementation

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // The cast throws unless the reader is an XmlExtendedReader.
            XmlExtendedReader r = (XmlExtendedReader)reader;

            // Each object value is cast directly to its field type, so an element that
            // deserializes to a different type makes the cast throw.
            _ViewportState = (EVOpenGLControlState)r.ReadObjectValue("ViewportState");
            _HoleVisibility = (SPHoleVisibility)r.ReadObjectValue("HoleVisibility");
            _GradeLineObject = (EVGradeLineObject)r.ReadObjectValue("GradeLineObject");
            _GridObject = (EVGridObject)r.ReadObjectValue("GridObject");
            // The current field value is passed as the default argument, as it is for InRingView.
            _RingManagerTreeState = r.ReadString("RingManagerTreeState", _RingManagerTreeState);
            // Unlike the string and bool reads, this Guid read is given no default argument.
            _RingViewId = r.ReadGuid("RingViewId");
            _InRingView = r.ReadBool("InRingView", _InRingView);
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = (XmlExtendedWriter)writer;

            w.WriteValue("ViewportState", _ViewportState);
            w.WriteValue("HoleVisibility", _HoleVisibility);
            w.WriteValue("GradeLineObject", _GradeLineObject);
            w.WriteValue("GridObject", _GridObject);
            w.WriteValue("RingManagerTreeState", _RingManagerTreeState);
            w.WriteValue("RingViewId", _RingViewId);
            w.WriteValue("InRingView", _InRingView);
        }

        #endregion
    }
}
