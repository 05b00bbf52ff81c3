using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using OpenTK;
using QuateLio;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// The camera of an EVOpenGLControl. The centre of the view is held in world coordinates
    /// (WorldCentre); the view draws relative to WorldOrigin, so CentreView and EyePoint are in
    /// those local coordinates (CentreView = WorldCentre - WorldOrigin). EyeLine runs from the
    /// centre to the eye, EyeUpVector points up the screen, and OrthoScale is the world height
    /// the screen shows in the orthographic projection.
    /// </summary>
    [XSerializable]
    public class EVOpenGLControlState : ICloneable, IXmlSerializable
    {
        const double ROTATE_PER_PIXEL = 0.01;

        T3DVector _WorldCentre = new T3DVector();
        T3DVector _WorldOrigin = new T3DVector();
        Vector3 _EyeLine = new Vector3(0, 0, 5000);
        public Vector3 EyeUpVector = Vector3.UnitY;

        public EVOpenGLControlState()
        {
        }

        public EVOpenGLControlState(bool perspective)
        {
            Perspective = perspective;
        }

        public bool Perspective { get; set; }
        public double OrthoScale { get; set; } = 100;
        /// <summary>
        /// The vertical field of view of the perspective projection, in radians.
        /// </summary>
        public double ViewAngle { get; set; } = Math.PI / 4;
        public double NearClip { get; set; } = 1;
        public double FarClip { get; set; } = 100000;
        public double NearClipOrtho { get; set; } = 1;
        public double FarClipOrtho { get; set; } = 9999;

        public T3DVector WorldCentre
        {
            get { return _WorldCentre; }
            set { _WorldCentre = new T3DVector(value); }
        }

        public T3DVector WorldOrigin
        {
            get { return _WorldOrigin; }
            set { _WorldOrigin = new T3DVector(value); }
        }

        /// <summary>
        /// Moving the centre moves the eye with it.
        /// </summary>
        public Vector3 CentreView
        {
            get { return ConvertToLocal(_WorldCentre); }
            set { _WorldCentre = new T3DVector(value.X + _WorldOrigin.X, value.Y + _WorldOrigin.Y, value.Z + _WorldOrigin.Z); }
        }

        public Vector3 EyePoint
        {
            get { return CentreView + _EyeLine; }
            set { _EyeLine = value - CentreView; }
        }

        public Vector3 EyeLine => _EyeLine;

        public double EyeDistance
        {
            get { return _EyeLine.Length; }
            set { _EyeLine = Vector3.Normalize(_EyeLine) * (float)value; }
        }

        public Vector3 ConvertToLocal(T3DVector world)
        {
            return new Vector3((float)(world.X - _WorldOrigin.X), (float)(world.Y - _WorldOrigin.Y), (float)(world.Z - _WorldOrigin.Z));
        }

        public T3DVector ConvertFromLocal(Vector3 local)
        {
            return new T3DVector(local.X + _WorldOrigin.X, local.Y + _WorldOrigin.Y, local.Z + _WorldOrigin.Z);
        }

        /// <summary>
        /// The foot of a local point on the plane through the centre square to the eye line.
        /// </summary>
        public Vector3 ProjectToViewPlane(Vector3 local)
        {
            Vector3 n = Vector3.Normalize(_EyeLine);
            return local - n * Vector3.Dot(local - CentreView, n);
        }

        /// <summary>
        /// The screen's right direction in world axes.
        /// </summary>
        Vector3 Right => Vector3.Normalize(Vector3.Cross(EyeUpVector, _EyeLine));

        /// <summary>
        /// Turns the view to look with right to the right of the screen and up up it, keeping the
        /// centre and the eye distance.
        /// </summary>
        public void SetOrientation(Vector3 right, Vector3 up)
        {
            double distance = EyeDistance;
            _EyeLine = Vector3.Normalize(Vector3.Cross(right, up)) * (float)distance;
            EyeUpVector = Vector3.Normalize(up);
        }

        /// <summary>
        /// A plan view from above that keeps the screen's current heading.
        /// </summary>
        public void SetViewPlanDown()
        {
            Vector3 up = new Vector3(EyeUpVector.X, EyeUpVector.Y, 0);
            if (up.LengthSquared < 1e-6f)
                up = new Vector3(-_EyeLine.X, -_EyeLine.Y, 0);
            if (up.LengthSquared < 1e-6f)
                up = Vector3.UnitY;
            up.Normalize();
            SetOrientation(Vector3.Cross(up, Vector3.UnitZ), up);
        }

        /// <summary>
        /// An elevation (Z up) whose screen right runs along the bearing (radians clockwise from
        /// the X axis, as SetViewPlanSliceDir).
        /// </summary>
        public void SetViewElevationSliceDir(double bearing)
        {
            SetOrientation(new Vector3((float)Math.Cos(bearing), (float)-Math.Sin(bearing), 0), Vector3.UnitZ);
        }

        /// <summary>
        /// Puts the eye at an elevation above the horizontal and a bearing (anticlockwise from the
        /// X axis) from the centre, at the same distance.
        /// </summary>
        public void UpdateEyePosition(double elevation, double bearing)
        {
            double distance = EyeDistance;
            if (distance <= 0 || double.IsNaN(distance))
                distance = 5000;
            _EyeLine = new Vector3((float)(Math.Cos(elevation) * Math.Cos(bearing)), (float)(Math.Cos(elevation) * Math.Sin(bearing)),
                (float)Math.Sin(elevation)) * (float)distance;
            KeepUpSquare();
        }

        public void GetEyeAngles(out double elevation, out double bearing)
        {
            double length = _EyeLine.Length;
            elevation = length > 0 ? Math.Asin(Math.Max(-1, Math.Min(1, _EyeLine.Z / length))) : 0;
            bearing = Math.Atan2(_EyeLine.Y, _EyeLine.X);
        }

        /// <summary>
        /// The angle of the screen's right direction from the world X axis in plan, radians
        /// anticlockwise.
        /// </summary>
        public double GetZRotateAngle()
        {
            Vector3 right = Right;
            return Math.Atan2(right.Y, right.X);
        }

        /// <summary>
        /// Moves the centre by a distance in world units along the screen (right and down).
        /// </summary>
        public void OrthoPan(double deltaX, double deltaY)
        {
            Vector3 move = Right * (float)-deltaX + Vector3.Normalize(EyeUpVector) * (float)deltaY;
            _WorldCentre = _WorldCentre.Add(move.X, move.Y, move.Z);
        }

        /// <summary>
        /// Turns the eye about the centre: the mouse's horizontal move turns about the screen's up
        /// direction, its vertical move about the screen's right.
        /// </summary>
        public void OrthoRotate(double deltaX, double deltaY)
        {
            Vector3 right = Right;
            Quaternion turn = Quaternion.FromAxisAngle(Vector3.Normalize(EyeUpVector), (float)(-deltaX * ROTATE_PER_PIXEL))
                * Quaternion.FromAxisAngle(right, (float)(-deltaY * ROTATE_PER_PIXEL));
            _EyeLine = Vector3.Transform(_EyeLine, turn);
            EyeUpVector = Vector3.Normalize(Vector3.Transform(EyeUpVector, turn));
        }

        /// <summary>
        /// As OrthoRotate, but the horizontal move turns about the given world axis and the tilt
        /// stops short of looking along it.
        /// </summary>
        public void OrthoRotateConstrained(double deltaX, double deltaY, Vector3 axis)
        {
            axis = Vector3.Normalize(axis);
            Quaternion spin = Quaternion.FromAxisAngle(axis, (float)(-deltaX * ROTATE_PER_PIXEL));
            _EyeLine = Vector3.Transform(_EyeLine, spin);
            EyeUpVector = Vector3.Normalize(Vector3.Transform(EyeUpVector, spin));

            Vector3 tilted = Vector3.Transform(_EyeLine, Quaternion.FromAxisAngle(Right, (float)(-deltaY * ROTATE_PER_PIXEL)));
            double cos = Vector3.Dot(Vector3.Normalize(tilted), axis);
            if (Math.Abs(cos) < 0.9999 && Vector3.Dot(new Vector3(tilted.X, tilted.Y, 0), new Vector3(_EyeLine.X, _EyeLine.Y, 0)) >= 0)
            {
                Vector3 right = Right;
                _EyeLine = tilted;
                EyeUpVector = Vector3.Normalize(Vector3.Cross(_EyeLine, right));
            }
        }

        /// <summary>
        /// Keeps the up vector square to the eye line (the world Y or Z when it runs along it).
        /// </summary>
        void KeepUpSquare()
        {
            Vector3 n = Vector3.Normalize(_EyeLine);
            Vector3 up = EyeUpVector - n * Vector3.Dot(EyeUpVector, n);
            if (up.LengthSquared < 1e-6f)
                up = Math.Abs(n.Z) > 0.9f ? Vector3.UnitY : Vector3.UnitZ;
            EyeUpVector = Vector3.Normalize(up - n * Vector3.Dot(up, n));
        }

        /// <summary>
        /// Maps world points into the view: X to the right, Y up the screen and Z towards the eye,
        /// with the centre at zero.
        /// </summary>
        public T3DTransform GetTransform()
        {
            Vector3 z = Vector3.Normalize(_EyeLine);
            Vector3 x = Right;
            Vector3 y = Vector3.Cross(z, x);
            T3DTransform t = new T3DTransform();
            t.Translate(-_WorldCentre.X, -_WorldCentre.Y, -_WorldCentre.Z);
            t.ChangeBasis(T3DVector.FromVector3(x), T3DVector.FromVector3(y), T3DVector.FromVector3(z));
            t.ReadyToUse();
            return t;
        }

        /// <summary>
        /// A view of a world point from along eyeLine, at a distance, with up up the screen.
        /// </summary>
        public static EVOpenGLControlState SetFromWorldCentre(T3DVector centre, T3DVector eyeLine, T3DVector up, double distance)
        {
            EVOpenGLControlState state = new EVOpenGLControlState();
            state._WorldCentre = new T3DVector(centre);
            state._EyeLine = Vector3.Normalize(eyeLine.ToVector3()) * (float)distance;
            state.EyeUpVector = up.ToVector3();
            state.KeepUpSquare();
            return state;
        }

        public void SetFromOtherViewport(EVOpenGLControlState other)
        {
            AssignData(other, UndoManager.AssignDataType.CopyMembers);
        }

        public void AssignData(EVOpenGLControlState other, UndoManager.AssignDataType assignType)
        {
            _WorldCentre = new T3DVector(other._WorldCentre);
            _WorldOrigin = new T3DVector(other._WorldOrigin);
            _EyeLine = other._EyeLine;
            EyeUpVector = other.EyeUpVector;
            Perspective = other.Perspective;
            OrthoScale = other.OrthoScale;
            ViewAngle = other.ViewAngle;
            NearClip = other.NearClip;
            FarClip = other.FarClip;
            NearClipOrtho = other.NearClipOrtho;
            FarClipOrtho = other.FarClipOrtho;
        }

        public object Clone()
        {
            EVOpenGLControlState copy = new EVOpenGLControlState();
            copy.AssignData(this, UndoManager.AssignDataType.Clone);
            return copy;
        }

        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader xreader = (XmlExtendedReader)reader;
            _WorldCentre = (T3DVector)xreader.ReadObjectValue("WorldCentre") ?? new T3DVector();
            _EyeLine = ((T3DVector)xreader.ReadObjectValue("EyeLine") ?? new T3DVector(0, 0, 5000)).ToVector3();
            EyeUpVector = ((T3DVector)xreader.ReadObjectValue("EyeUp") ?? T3DVector.YUnitVector).ToVector3();
            Perspective = xreader.ReadBool("Perspective", false);
            OrthoScale = xreader.ReadDouble("OrthoScale", 100);
            NearClipOrtho = xreader.ReadDouble("NearClipOrtho", 1);
            FarClipOrtho = xreader.ReadDouble("FarClipOrtho", 9999);
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter xwriter = (XmlExtendedWriter)writer;
            xwriter.WriteValue("WorldCentre", _WorldCentre);
            xwriter.WriteValue("EyeLine", T3DVector.FromVector3(_EyeLine));
            xwriter.WriteValue("EyeUp", T3DVector.FromVector3(EyeUpVector));
            xwriter.WriteValue("Perspective", Perspective);
            xwriter.WriteValue("OrthoScale", OrthoScale);
            xwriter.WriteValue("NearClipOrtho", NearClipOrtho);
            xwriter.WriteValue("FarClipOrtho", FarClipOrtho);
        }

        #endregion
    }
}
