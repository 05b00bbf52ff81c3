#region GETSTAR
//<GetStar>
using System;
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.OpenGL;

using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Classes;
// </GetStar>
#endregion

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// This static class has various OpenGL helper functions.
    /// at the moment it is mostly for reproducing OpenGL library functions that
    /// aren't in the OpenTK (e.g. gluProject).
    /// </summary>
    public static class OpenGLHelperClass
    {
        /// <summary>
        /// A reproduction of gluProject.
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="m4modelview"></param>
        /// <param name="m4projection"></param>
        /// <param name="viewport"></param>
        /// <param name="windowCoordinate"></param>
        /// <returns></returns>
        public static int gluProject(Vector3 v1, Matrix4 m4modelview, Matrix4 m4projection, int[] viewport, out Vector3 windowCoordinate)
        {
            // A w of 1 lets the model-view's translation act on the point. The model-view and then
            // the projection move it from object space to clip space, and this order matters
            // because matrix products don't commute.
            Vector4 resultV4 = new Vector4(v1, 1);
            Vector4 resultV4mv = Vector4.Transform(resultV4, m4modelview);
            Vector4 resultV4proj = Vector4.Transform(resultV4mv, m4projection);
            // A clip-space W of zero cannot be divided by, so the call reports failure with 0 and
            // a zero vector.
            if (resultV4proj.W == 0.0)
            {
                windowCoordinate = new Vector3();
                return (0);
            }
            resultV4proj = Vector4.Multiply(resultV4proj, 1.0f / resultV4proj.W);
            // Viewport holds x, y, width and height. Normalized -1..1 maps onto the viewport and
            // depth maps onto 0..1: with viewport {0, 0, 800, 600}, x = 0 gives 400, y = 0.5 gives
            // 450 and z = -1 gives 0.
            windowCoordinate = new Vector3((float)((resultV4proj.X * 0.5 + 0.5) * viewport[2] + viewport[0]), (float)((resultV4proj.Y * 0.5 + 0.5) * viewport[3] + viewport[1]), (float)((1 + resultV4proj.Z) * 0.5));
            // 1 means success, as in glu's true/false result.
            return (1);
        }

        /// <summary>
        /// A reproduction of gluPickMatrix: modifies a projection matrix to create a picking matrix (used in GL Selection).
        /// </summary>
        /// <param name="x">Where we are picking, x-coordinate, should probably be current mouse position.</param>
        /// <param name="y">Where we are picking, y-coordinate, should probably be current mouse position.</param>
        /// <param name="width">Width of the pick area.</param>
        /// <param name="height">Height of the pick area.</param>
        /// <param name="viewport">Viewport (from glGetIntegerv(GL_VIEWPORT, ref viewport);</param>
        public static void gluPickMatrix(float x, float y, float width, float height, int[] viewport)
        {
            // The 16 entries are in the column-major order GL.MultMatrix reads, so tx and ty at 12
            // and 13 form the translation. The matrix scales the pick rectangle up to the whole
            // viewport and moves its centre to the middle. With viewport {0, 0, 800, 600} and a 5
            // × 5 box at (400, 300), sx = 160 and tx = (800 + 2·(0 − 400)) / 5 = 0; at x = 0, tx
            // is 160.
            float[] picking_matrix = new float[16];
            float sx, sy;
            float tx, ty;

            // A width or height of zero divides by zero and puts infinities in the matrix.
            sx = viewport[2] / width;
            sy = viewport[3] / height;
            tx = (viewport[2] + 2.0f * (viewport[0] - x)) / width;
            ty = (viewport[3] + 2.0f * (viewport[1] - y)) / height;

            picking_matrix[0] = sx;
            picking_matrix[4] = 0.0f;
            picking_matrix[8] = 0.0f;
            picking_matrix[12] = tx;
            picking_matrix[1] = 0.0f;
            picking_matrix[5] = sy;
            picking_matrix[9] = 0.0f;
            picking_matrix[13] = ty;
            picking_matrix[2] = 0.0f;
            picking_matrix[6] = 0.0f;
            picking_matrix[10] = 1.0f;
            picking_matrix[14] = 0.0f;
            picking_matrix[3] = 0.0f;
            picking_matrix[7] = 0.0f;
            picking_matrix[11] = 0.0f;
            picking_matrix[15] = 1.0f;

            // This multiplies whichever GL matrix is current. In the glu pattern, the projection
            // matrix is made current and reset first, and the usual projection is multiplied on
            // afterwards.
            GL.MultMatrix(picking_matrix);
        }

        /// <summary>
        /// An implementation of gluUnProject.
        /// </summary>
        /// <param name="winx"></param>
        /// <param name="winy"></param>
        /// <param name="winz"></param>
        /// <param name="m4modelview"></param>
        /// <param name="m4projection"></param>
        /// <param name="viewport"></param>
        /// <param name="objectCoordinate"></param>
        /// <returns></returns>
        public static int gluUnProject(float winx, float winy, float winz, Matrix4 m4modelview, Matrix4 m4projection, int[] viewport, out Vector3 objectCoordinate)
        {
            // A zero bottom-right model-view entry is rejected before any work, giving 0 and a
            // zero vector.
            if (m4modelview.M44 == 0)
            {
               objectCoordinate = new  Vector3();
               return (0);
            }
            // Matrix4 is a struct, so these transposes change local copies only. Multiplying the
            // transposes as Pᵀ·MVᵀ gives (MV·P)ᵀ; inverting that and transposing back below leaves
            // the inverse of MV·P, which undoes the model-view-then-projection pair that
            // gluProject applies.
            m4projection.Transpose();
            m4modelview.Transpose();
            Matrix4 finalMatrix;
            finalMatrix = Matrix4.Mult(m4projection, m4modelview);
            try
            {
                // Invert throws on a singular matrix; the catch turns that into the 0 result.
                finalMatrix.Invert();
            }
            catch (Exception)
            {
               objectCoordinate = new Vector3();
               return (0);
            }
            // Maps window coordinates back to -1..1: with viewport {0, 0, 800, 600}, winx = 400
            // gives 0, winy = 600 gives 1 and winz = 0 gives -1.
            Vector4 eyeSpace = new Vector4((float)((winx-viewport[0])/viewport[2]*2.0-1.0),(float)((winy-viewport[1])/viewport[3]*2.0-1.0),(float)((2.0)*winz-1.0),1);
            finalMatrix.Transpose();
            Vector4 objectCoords = Vector4.Transform(eyeSpace, finalMatrix);
            if (objectCoords.W == 0.0)
            {
                objectCoordinate = new Vector3();
                return (0);
            }
            // Dividing by W undoes the perspective divide; the Vector3 keeps X, Y and Z.
            objectCoords = Vector4.Multiply(objectCoords, 1.0f / objectCoords.W);
            objectCoordinate = new Vector3(objectCoords);
            return (1);

        }
        /// <summary>
        /// an implementation of glu Sphere.
        /// </summary>
        /// <param name="center"></param>
        /// <param name="radius"></param>
        /// <param name="precision"></param>
        public static void DrawSphere(Vector3 center, float radius, int precision)
        {
            // The odd check runs before the minimum, so precision 5 becomes 6 and then 8, and 9
            // becomes 10; the result is always even and at least 8. A negative radius is mirrored,
            // and zero becomes 1.
            if (precision % 2 > 0)
            {
                precision++;
            }
            if (radius < 0)
            {
                radius = -radius;
            }
            if (radius == 0)
            {
                radius = 1;
            }
            if (precision < 8)
            {
                precision = 8;
            }
            // Here pi is π/2, the latitude offset, and c is the angle step 2π/precision. Band i
            // runs from latitude i·c − π/2 to (i+1)·c − π/2, so precision/2 bands go from pole to
            // pole; with precision 8, c = π/4 and there are four 45° bands.
            double pi = Math.PI / 2;
            double d = 1.0d / Convert.ToDouble(precision);	//delta, step distance
            double c = 2.0d * Math.PI * d;


            {
                Vector3 e;
                Vector3 p;

                for (int i = 0; i < (precision / 2); i++)
                {
                    double x = Convert.ToDouble(i);
                    double xs = Convert.ToDouble(i + 1);
                    double alf = (Convert.ToDouble(i) * c - pi);
                    double fad = (Convert.ToDouble(i + 1) * c - pi);

                    // Each band is its own strip, so a GL context must be current and no other
                    // Begin may be open.
                    GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.TriangleStrip);
                    for (int j = 0; j <= precision; j++)	// +1 == ring
                    {
                        double y = Convert.ToDouble(j);
                        double ys = y * c;

                        // cos of latitude
                        e.X = (float)(Math.Cos(fad) * Math.Cos(ys));
                        e.Y = (float)(Math.Sin(fad));
                        e.Z = (float)(Math.Cos(fad) * Math.Sin(ys));
                        // The unit vector e is also the sphere's normal at that point, so it is
                        // sent as the normal and scaled by the radius to give the vertex. Each
                        // step emits the upper latitude first, then the lower.
                        p.X = center.X + radius * e.X;
                        p.Y = center.Y + radius * e.Y;
                        p.Z = center.Z + radius * e.Z;

                        GL.Normal3(e);
                        // u = j/precision wraps once around the sphere, and v = 2·(i+1)/precision
                        // rises from 0 at the south pole to 1 at the north.
                        GL.TexCoord2(y * d, 2.0d * xs * d);
                        GL.Vertex3(p);

                        e.X = (float)(Math.Cos(alf) * Math.Cos(ys));
                        e.Y = (float)(Math.Sin(alf));
                        e.Z = (float)(Math.Cos(alf) * Math.Sin(ys));
                        p.X = center.X + radius * e.X;
                        p.Y = center.Y + radius * e.Y;
                        p.Z = center.Z + radius * e.Z;

                        GL.Normal3(e);
                        GL.TexCoord2(y * d, 2.0d * x * d);
                        GL.Vertex3(p);
                    }
                    GL.End();
                }
            }
        }
        /// <summary>
        /// Creates a cylinder.
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="r1"></param>
        /// <param name="m"></param>
        /// <param name="stipple"></param>
        /// <param name="cap"></param>
        public static void CreateCylinder(int texture, T3DVector p1, T3DVector p2, double r1, int m, bool stipple = false, bool cap = false)
        {
            // Uses the full 0 to 2π sweep and draws with equal end radii.
            CreateCylinder(texture, p1, p2, r1, m, 0, 2 * Math.PI, stipple, cap);
        }

        public static void CreateCylinder(int texture, T3DVector p1, T3DVector p2, double r1, int m, double theta1, double theta2, bool stipple = false, bool cap = false)
        {
            CreateTruncatedCone(texture, p1, p2, r1, r1, m, theta1, theta2, stipple, cap);
        }
        /// <summary>
        /// Creates a truncated cone.
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="r1"></param>
        /// <param name="r2"></param>
        /// <param name="m"></param>
        /// <param name="stipple"></param>
        /// <param name="cap"></param>
        public static void CreateTruncatedCone(int texture, T3DVector p1, T3DVector p2, double r1, double r2, int m, bool stipple = false, bool cap = false)
        {
            // An r1 of exactly zero draws a cone with its apex at p1 and radius r2 at p2.
            if (r1 == 0)
            {
                CreateCone(texture, p1, p2, r2, m, 0, 2 * Math.PI, stipple, cap);
            }
            else
            {
                CreateTruncatedCone(texture, p1, p2, r1, r2, m, 0, 2 * Math.PI, stipple, cap);
            }
        }

        public static void CreateTruncatedCone(int texture, T3DVector p1, T3DVector p2, double r1, double r2, int m, double theta1, double theta2, bool stipple = false, bool cap = false)
        {

            double fraction;
            double angle;
            // An axis shorter than SimplePlane.MinMagnitude draws the null-image cross at p1 with
            // radius r2 instead.
            if ((p2 - p1).Magnitude() < SimplePlane.MinMagnitude)
            {
                CreateNullImage(texture, p1, r2, stipple);
                return;
            }
            SimplePlane plane = new SimplePlane(p1 - p2, p1);
            T3DVector perpU = new T3DVector();
            T3DVector perpV = new T3DVector();
            // perpU and perpV are perpendicular to the axis. The circle at parameter t is
            // cos(t)·perpU + sin(t)·perpV.
            plane.FindTwoOrthogonalVectors(out perpU, out perpV);
            // White leaves the texture colors unchanged under GL's default modulate environment.
            GL.Color3(Color.White);
            GL.Enable(EnableCap.Texture2D);
            GL.BindTexture(TextureTarget.Texture2D, texture);
            if (stipple)
            {
                GL.Enable(EnableCap.PolygonStipple);
                GL.PolygonStipple(OpenGLPolygonStipple.Stipple50);
            }
            // m must be positive, because with 0 the fraction is 0 / 0.0, which is NaN. The loop
            // runs m + 1 times so that i = m reaches theta2; with m = 4 over a full circle the
            // angles are 0, π/2, π, 3π/2 and 2π, which closes the ring. Each step sends the p2 rim
            // vertex at v = 1, then the p1 rim vertex at v = 0.
            double segments = Convert.ToDouble(m);
            GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.QuadStrip);
            for (int i = 0; i <= m; i++)
            {
                fraction = i / segments;
                angle = theta1 + (fraction * (theta2 - theta1));
                T3DVector radial = Math.Cos(angle) * perpU + Math.Sin(angle) * perpV;
                radial.Normalize();
                T3DVector vertex = p2 + (r2 * radial);
                GL.Normal3(radial.X, radial.Y, radial.Z);
                GL.TexCoord2(fraction, 1.0);
                GL.Vertex3(vertex.X, vertex.Y, vertex.Z);
                vertex = p1 + (r1 * radial);
                GL.Normal3(radial.X, radial.Y, radial.Z);
                GL.TexCoord2(fraction, 0.0);
                GL.Vertex3(vertex.X, vertex.Y, vertex.Z);
            }
            GL.End();
            // Caps are flat polygons; the front-face fill mode set here stays in effect after the
            // method returns.
            if (cap)
            {
                GL.PolygonMode(MaterialFace.Front, OpenTK.Graphics.OpenGL.PolygonMode.Fill);
                GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.Polygon);
                // The p1 cap faces away from p2, and the p2 cap faces away from p1. Texture
                // coordinates map the rim onto a circle centred at (0.5, 0.5), so angle 0 gives
                // (1, 0.5). A sweep of less than 2π is closed by a straight chord.
                T3DVector capNormal = (p1 - p2).Normalized();
                for (int j = 0; j <= m; j++)
                {
                    fraction = j / segments;
                    angle = theta1 + (fraction * (theta2 - theta1));
                    double cosAngle = Math.Cos(angle);
                    double sinAngle = Math.Sin(angle);
                    T3DVector radial = cosAngle * perpU + sinAngle * perpV;
                    double texU = (cosAngle * 0.5) + 0.5;
                    double texV = (sinAngle * 0.5) + 0.5;
                    T3DVector vertex = p1 + (r1 * radial);
                    GL.Normal3(capNormal.X, capNormal.Y, capNormal.Z);
                    GL.TexCoord2(texU, texV);
                    GL.Vertex3(vertex.X, vertex.Y, vertex.Z);
                }
                GL.End();
                GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.Polygon);
                capNormal = (p2 - p1).Normalized();
                for (int k = 0; k <= m; k++)
                {
                    fraction = k / segments;
                    angle = theta1 + (fraction * (theta2 - theta1));
                    double cosAngle = Math.Cos(angle);
                    double sinAngle = Math.Sin(angle);
                    T3DVector radial = cosAngle * perpU + sinAngle * perpV;
                    double texU = (cosAngle * 0.5) + 0.5;
                    double texV = (sinAngle * 0.5) + 0.5;
                    T3DVector vertex = p2 + (r2 * radial);
                    GL.Normal3(capNormal.X, capNormal.Y, capNormal.Z);
                    GL.TexCoord2(texU, texV);
                    GL.Vertex3(vertex.X, vertex.Y, vertex.Z);
                }
                GL.End();
            }
            if (stipple)
            {
                GL.Disable(EnableCap.PolygonStipple);
            }
            // Only texturing and stippling are switched off; the white color remains current.
            GL.Disable(EnableCap.Texture2D);
        }
        /// <summary>
        /// Creates a cone (icecream cone shape).
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="r2"></param>
        /// <param name="m"></param>
        /// <param name="stipple"></param>
        /// <param name="cap"></param>
        public static void CreateCone(int texture, T3DVector p1, T3DVector p2, double r2, int m, bool stipple = false, bool cap = false)
        {
            CreateCone(texture, p1, p2, r2, m, 0, 2 * Math.PI, stipple, cap);
        }
        public static void CreateCone(int texture, T3DVector p1, T3DVector p2, double r2, int m, double theta1, double theta2, bool stipple = false, bool cap = false)
        {
            double fraction;
            double angle;
            if ((p2 - p1).Magnitude() < SimplePlane.MinMagnitude)
            {
                CreateNullImage(texture, p1, r2, stipple);
                return;
            }
            // The base ring lies around p2, and the apex is p1.
            SimplePlane plane = new SimplePlane(p2 - p1, p2);
            T3DVector perpU = new T3DVector();
            T3DVector perpV = new T3DVector();
            plane.FindTwoOrthogonalVectors(out perpU, out perpV);
            GL.Color3(Color.White);
            GL.Enable(EnableCap.Texture2D);
            GL.BindTexture(TextureTarget.Texture2D, texture);
            if (stipple)
            {
                GL.Enable(EnableCap.PolygonStipple);
                GL.PolygonStipple(OpenGLPolygonStipple.Stipple50);
            }
            // direction first holds the unit axis, used as the apex normal; the loop then reuses
            // it for each rim direction.
            T3DVector direction = (p2 - p1).Normalized();
            double segments = Convert.ToDouble(m);
            // The fan starts at the apex p1 with texture point (0.5, 0), then sweeps m + 1 rim
            // points around p2 with radial normals, as the truncated cone does.
            GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.TriangleFan);
            GL.Normal3(direction.X, direction.Y, direction.Z);
            GL.TexCoord2(0.5, 0.0);
            GL.Vertex3(p1.X, p1.Y, p1.Z);
            for (int i = 0; i <= m; i++)
            {
                fraction = i / segments;
                angle = theta1 + (fraction * (theta2 - theta1));
                direction = (Math.Cos(angle) * perpU) + (Math.Sin(angle) * perpV);
                direction.Normalize();
                T3DVector vertex = p2 + (r2 * direction);
                GL.Normal3(direction.X, direction.Y, direction.Z);
                GL.TexCoord2(fraction, 1.0);
                GL.Vertex3(vertex.X, vertex.Y, vertex.Z);
            }
            GL.End();
            if (cap)
            {
                GL.PolygonMode(MaterialFace.Front, OpenTK.Graphics.OpenGL.PolygonMode.Fill);
                GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.Polygon);
                // The single cap covers the base at p2 and faces away from the apex.
                T3DVector capNormal = (p2 - p1).Normalized();
                for (int j = 0; j <= m; j++)
                {
                    fraction = j / segments;
                    angle = theta1 + (fraction * (theta2 - theta1));
                    double cosAngle = Math.Cos(angle);
                    double sinAngle = Math.Sin(angle);
                    direction = (cosAngle * perpU) + (sinAngle * perpV);
                    double texU = (cosAngle * 0.5) + 0.5;
                    double texV = (sinAngle * 0.5) + 0.5;
                    T3DVector vertex = p2 + (r2 * direction);
                    GL.Normal3(capNormal.X, capNormal.Y, capNormal.Z);
                    GL.TexCoord2(texU, texV);
                    GL.Vertex3(vertex.X, vertex.Y, vertex.Z);
                }
                GL.End();
            }
            if (stipple)
            {
                GL.Disable(EnableCap.PolygonStipple);
            }
            GL.Disable(EnableCap.Texture2D);
        }

        /// <summary>
        /// Unlike the overloads above, this one binds no texture, sets no color and draws no cap,
        /// and it builds its own perpendiculars instead of using SimplePlane.
        /// </summary>
        public static void CreateCone(T3DVector p1, T3DVector p2, double r1, double r2, int m, double theta1, double theta2)
        {
            //theata 1: 0 , 2: 2* Math.PI
            double a = Convert.ToDouble(m);
            T3DVector direction = new T3DVector(p1.X - p2.X, p1.Y - p2.Y, p1.Z - p2.Z);
            T3DVector perpU = new T3DVector(direction);
            // Adding 1 to one component means the altered vector is never parallel to a nonzero
            // axis: an axis along Y is nudged in X, and any other axis is nudged in Y. A zero
            // axis, where p1 equals p2, gives zero perpendiculars.
            if (direction.X == 0.0f && direction.Z == 0.0f)
            {
                direction.X = direction.X + 1;
            }
            else
            {
                direction.Y = direction.Y + 1;
            }

            //Calculates Normal
            T3DVector perpV = CROSSPROD(perpU, direction);
            //normal 
            perpU = CROSSPROD(perpU, perpV);
            // Just turns it into a unit vector
            Normalise(perpU);
            // Normalise changes the T3DVector passed in, so perpU and perpV become unit length
            // in place.
            Normalise(perpV);

            GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.QuadStrip);
            for (int i = 0; i <= m; i++)
            {

                double x = Convert.ToDouble(i);
                // The angle steps evenly from theta1 at i = 0 to theta2 at i = m; as in the other
                // overloads, m must be positive.
                double theata = theta1 + (x * (theta2 - theta1) / a);
                double sint = Math.Sin(theata);
                double cost = Math.Cos(theata);

                // rotate plane vectors by theta
                // X
                direction.X = cost * perpU.X + sint * perpV.X;
                // Y
                direction.Y = cost * perpU.Y + sint * perpV.Y;
                // Z
                direction.Z = cost * perpU.Z + sint * perpV.Z;

                // NORMALISE 
                Normalise(direction);

                T3DVector rData;

                // The p2 ring uses r2 and v = 1, and the p1 ring uses r1 and v = 0.
                rData = p2 + r2 * direction;

                GL.Normal3(direction.X, direction.Y, direction.Z);
                GL.TexCoord2(x / a, 1.0f);
                GL.Vertex3(rData.X, rData.Y, rData.Z);
                rData = p1 + r1 * direction;
                GL.Normal3(direction.X, direction.Y, direction.Z);
                GL.TexCoord2(x / a, 0.0f);
                GL.Vertex3(rData.X, rData.Y, rData.Z);
            }
            GL.End();
        }

        /// <summary>
        /// Right-handed cross product a × b; for example, (1, 0, 0) × (0, 1, 0) = (0, 0, 1). The
        /// result is perpendicular to both inputs and zero when they are parallel.
        /// </summary>
        public static T3DVector CROSSPROD(T3DVector a, T3DVector b)
        {
            return (new T3DVector(a.Y * b.Z - a.Z * b.Y,
                a.Z * b.X - a.X * b.Z,
                a.X * b.Y - a.Y * b.X));
        }


        // USED
        public static void Normalise(T3DVector c)
        {
            // A zero vector is left as it is rather than divided by zero; (3, 0, 4) has length 5
            // and becomes (0.6, 0, 0.8).
            double mag = c.X * c.X + c.Y * c.Y + c.Z * c.Z;
            if (mag == 0)
                return;
            mag = Math.Sqrt(mag);
            c.X = c.X / mag;
            c.Y = c.Y / mag;
            c.Z = c.Z / mag;
        }
        /// <summary>
        /// Creates a cross shape.
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="r1"></param>
        /// <param name="stipple"></param>
        public static void CreateCross(int texture, T3DVector p1, T3DVector p2, double r1, bool stipple = false)
        {
            // A degenerate axis hands over to CreateNullImage, which calls back here with a Z axis
            // 2·r1 long.
            if ((p2 - p1).Magnitude() < SimplePlane.MinMagnitude)
            {
                CreateNullImage(texture, p1, r1, stipple);
            }
            else
            {
                SimplePlane plane = new SimplePlane(p2 - p1, p2);
                T3DVector offsetU;
                T3DVector offsetV;
                plane.FindTwoOrthogonalVectors(out offsetU, out offsetV);
                // Scaling the unit perpendiculars by r1 makes each quad 2·r1 wide. Three quads
                // follow: one along the axis in the U direction, one in the V direction, and a
                // 2·r1 square across the axis at its midpoint; each maps the whole texture.
                offsetU.Scale(r1);
                offsetV.Scale(r1);
                // No normal is sent, so the quads use whatever normal is current.
                GL.Color3(Color.White);
                GL.Enable(EnableCap.Texture2D);
                GL.BindTexture(TextureTarget.Texture2D, texture);
                if (stipple)
                {
                    GL.Enable(EnableCap.PolygonStipple);
                    GL.PolygonStipple(OpenGLPolygonStipple.Stipple50);
                }

                GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.Quads);


                T3DVector corner = (p2 - offsetU);
                GL.TexCoord2(0.0f, 1.0f);
                GL.Vertex3(corner.X, corner.Y, corner.Z);
                corner = (p2 + offsetU);
                GL.TexCoord2(1.0f, 1.0f);
                GL.Vertex3(corner.X, corner.Y, corner.Z);
                corner = (p1 + offsetU);
                GL.TexCoord2(1.0f, 0.0f);
                GL.Vertex3(corner.X, corner.Y, corner.Z);
                corner = (p1 - offsetU);
                GL.TexCoord2(0.0f, 0.0f);
                GL.Vertex3(corner.X, corner.Y, corner.Z);


                corner = (p2 - offsetV);
                GL.TexCoord2(0.0f, 1.0f);
                GL.Vertex3(corner.X, corner.Y, corner.Z);
                corner = (p2 + offsetV);
                GL.TexCoord2(1.0f, 1.0f);
                GL.Vertex3(corner.X, corner.Y, corner.Z);
                corner = (p1 + offsetV);
                GL.TexCoord2(1.0f, 0.0f);
                GL.Vertex3(corner.X, corner.Y, corner.Z);
                corner = (p1 - offsetV);
                GL.TexCoord2(0.0f, 0.0f);
                GL.Vertex3(corner.X, corner.Y, corner.Z);

                // The third quad starts at the midpoint plus offsetV, then steps by -2·offsetV and
                // -2·offsetU, ending on the opposite corners.
                T3DVector midEdge = T3DVector.FindIntermediate(p1, p2, 0.5f) + offsetV;
                corner = midEdge - offsetU;
                GL.TexCoord2(0.0f, 1.0f);
                GL.Vertex3(corner.X, corner.Y, corner.Z);
                corner = midEdge + offsetU;
                GL.TexCoord2(1.0f, 1.0f);
                GL.Vertex3(corner.X, corner.Y, corner.Z);
                corner -= offsetV + offsetV;
                GL.TexCoord2(1.0f, 0.0f);
                GL.Vertex3(corner.X, corner.Y, corner.Z);
                corner -= offsetU + offsetU;
                GL.TexCoord2(0.0f, 0.0f);
                GL.Vertex3(corner.X, corner.Y, corner.Z);


                GL.End();
                if (stipple)
                {
                    GL.Disable(EnableCap.PolygonStipple);
                }
                GL.Disable(EnableCap.Texture2D);
            }
        }
        public static void CreateNullImage(int texture, T3DVector p1, double r1, bool stipple = false)
        {
            // Diameters under SimplePlane.MinMagnitude draw nothing. Otherwise CreateCross gets
            // points offset by −r1 and +r1 in Z, 2·r1 apart, which passes its length test, so the
            // two methods do not keep calling each other.
            if ((2 * r1) < SimplePlane.MinMagnitude)
            {
                return;
            }

            OpenGLHelperClass.CreateCross(texture, p1.Add(0, 0, -r1), p1.Add(0, 0, r1), r1, stipple);
        }
    }
}
