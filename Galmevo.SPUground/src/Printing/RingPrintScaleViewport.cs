/*
 * Projects world coordinates onto a print rectangle using a saved OpenGL view state. The
 * constructor builds OpenTK look-at, orthographic and viewport matrices from that state;
 * WorldToRect projects a point through them to control-sized screen space and then scales its
 * offset from the drawing centre by _PrintScale around the centre of the target rectangle.
 * SetPrintScale sets that scale so the drawing fills the limiting side of the paper.
 */
using System;
using DevExpress.XtraPrinting;
using Galmevo.EVLibrary;
using System.Drawing;
using OpenTK;

namespace Galmevo.SPUground.Printing
{
    public class RingPrintScaleViewport : DefaultReportViewport
    {
        private EVOpenGLControlState _Viewport;
        private int[] _ViewportMatrix;
        private Matrix4 _ModelViewMatrix, _ProjectionMatrix;

        public RingPrintScaleViewport(Size size, EVOpenGLControlState viewport, double printScale, double textSize, bool blackAndWhite)
            : base(size.Width, size.Height, (T3DTransform)null, printScale, textSize, blackAndWhite)
        {
            // The print font uses the given text size directly as its point size.
            _PrintFont = new Font("Tahoma", (float)textSize);
            _Viewport = viewport;
            SetupTransforms();
        }

        public override Point WorldToRect(T3DVector coords, Rectangle rect)
        {
            // Example: draw rect 800×600, projected point (500, 200), scale 0.5 and target centre
            // (400, 300) give an offset of (100, -100) × 0.5, so the result is (450, 250).
            Point origin = new Point((rect.Left + rect.Right) / 2, (rect.Top + rect.Bottom) / 2);
            float xs, ys;
            WorldToScreen(coords, out xs, out ys);
            return Point.Add(origin, new Size(Convert.ToInt32((xs - _DrawRect.Width / 2) * _PrintScale), Convert.ToInt32((ys - _DrawRect.Height / 2) * _PrintScale)));
        }

        public override void SetPrintScale(double printScale, Size paperSize)
        {
            // Picks the scale that fits the limiting side. For example, paper 1000×500 (ratio 2)
            // with a draw rect of 800×600 (ratio 1.33) gives 500/600 = 0.83. The printScale
            // argument is ignored.
            var printRatio = (double)paperSize.Width / paperSize.Height;
            var drawRatio = (double)_DrawRect.Width / _DrawRect.Height;
            _PrintScale = (printRatio > drawRatio) ? (double)paperSize.Height / _DrawRect.Height : (double)paperSize.Width / _DrawRect.Width;
        }
        public override double NearClip
        {
            get { return _Viewport.NearClipOrtho; }
        }

        public override double FarClip
        {
            get { return _Viewport.FarClipOrtho; }
        }

        private void SetupTransforms()
        {
            // Camera placement is taken from the saved state so the print matches that view's
            // orientation.
            _ModelViewMatrix = Matrix4.LookAt(_Viewport.EyePoint, _Viewport.CentreView, _Viewport.EyeUpVector);

            // The longer side of the draw rect widens the ortho extent by the aspect ratio; ortho
            // scale 10 on 800×600 gives a 13.33 by 10 view volume.
            var left = ((_DrawRect.Width > _DrawRect.Height) ? _Viewport.OrthoScale * _DrawRect.Width / _DrawRect.Height : _Viewport.OrthoScale);
            var bottom = ((_DrawRect.Width > _DrawRect.Height) ? _Viewport.OrthoScale : _Viewport.OrthoScale * _DrawRect.Height / _DrawRect.Width);

            _ProjectionMatrix = Matrix4.CreateOrthographic((float)left, (float)bottom,
                                                           (float)_Viewport.NearClipOrtho, (float)_Viewport.FarClipOrtho);
            _ViewportMatrix = new int[] { 0, 0, _DrawRect.Width, _DrawRect.Height };
        }

        private bool WorldToScreen(T3DVector coords, out float xs, out float ys)
        {
            Vector3 vec3 = WorldToVector3(coords);
            Vector3 vout = default(Vector3);

            OpenGLHelperClass.gluProject(vec3, _ModelViewMatrix, _ProjectionMatrix, _ViewportMatrix, out vout);
            xs = vout.X;
            // Y is flipped because the GL viewport's origin is at the bottom while the print
            // origin is at the top.
            ys = _DrawRect.Height - vout.Y;
            // Reports whether the projected depth lies between -0.01 and 1.
            return vout.Z <= 1.0f && vout.Z >= -0.01f;
        }

        public Vector3 WorldToVector3(T3DVector coords)
        {
            // Coordinates are taken relative to the view's world origin before being cast to
            // float.
            return new Vector3((float)(coords.X - _Viewport.WorldOrigin.X), (float)(coords.Y - _Viewport.WorldOrigin.Y), (float)(coords.Z - _Viewport.WorldOrigin.Z));
        }
    }
}
