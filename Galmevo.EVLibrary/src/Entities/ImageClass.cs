/*
 * Places a bitmap as a flat rectangle in 3D space and draws it with OpenGL. Corners() builds the
 * rectangle from Coords, the up and normal directions and the bitmap's pixel size times PixelSize,
 * and both the extents and every drawing call use it. The XML form stores the bitmap as
 * Base64-encoded PNG text beside the vectors. EVImageViewObj uploads the bitmap into an OpenGL
 * texture on its first Draw, reuses that texture afterwards, and deletes it in FreeGlResources.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using OpenTK.Graphics.OpenGL;
using QuateLio;

namespace Galmevo.EVLibrary.Entities
{
    /// <summary>
    /// A picture placed in the world: its lower left corner at Coords, facing along Normal with
    /// its top towards UpVector, PixelSize world units for each of its pixels.
    /// </summary>
    [XSerializable]
    public class ImageClass : BaseEntity, ICoordinate
    {
        /// <summary>
        /// Coords is the lower left corner; Normal and UpVector together fix the plane of the
        /// picture and which way its top points.
        /// </summary>
        T3DVector _Coords = new T3DVector();
        T3DVector _Normal = T3DVector.ZUnitVector;
        T3DVector _UpVector = T3DVector.YUnitVector;

        public ImageClass()
        {
        }

        /// <summary>
        /// The three vectors are copied, so the caller's vectors can change later without moving
        /// the image.
        /// </summary>
        public ImageClass(T3DVector coords, T3DVector normal, T3DVector upVector, ILayer layer)
        {
            _Coords = new T3DVector(coords);
            _Normal = new T3DVector(normal);
            _UpVector = new T3DVector(upVector);
            Layer = layer;
        }

        public T3DVector Coords => _Coords;
        public T3DVector Normal => _Normal;
        public T3DVector UpVector => _UpVector;
        public Bitmap Image { get; set; }
        public double PixelSize { get; set; } = 0.1;

        /// <summary>
        /// The corners, anticlockwise from Coords.
        /// </summary>
        public T3DVector[] Corners()
        {
            // The right edge direction is up × normal. With the defaults, Y × Z gives +X, so the
            // picture lies in the XY plane and reads left to right along X.
            T3DVector up = _UpVector.Normalized();
            T3DVector right = T3DVector.CrossProduct(up, _Normal);
            right.Normalize();
            // With no bitmap both sizes are 0 and all four corners fall on Coords. A 200 by 100
            // pixel bitmap at PixelSize 0.1 gives a rectangle 20 by 10 world units.
            double w = (Image?.Width ?? 0) * PixelSize, h = (Image?.Height ?? 0) * PixelSize;
            // The first corner is a copy, so changing the returned array does not move the image.
            return new[] { new T3DVector(_Coords), _Coords + right * w, _Coords + right * w + up * h, _Coords + up * h };
        }

        /// <summary>
        /// The only grip is Coords, and GetGrip returns the entity's own vector rather than a copy;
        /// any other index gives null.
        /// </summary>
        public override int GripCount() => 1;
        public override T3DVector GetGrip(int grip) => grip == 0 ? _Coords : null;

        /// <summary>
        /// The grip index is ignored: every move shifts the whole picture. The undo mark is taken
        /// before the change so that the previous position can be restored.
        /// </summary>
        public override void Move(T3DVector offset, int grip)
        {
            Owner?.UndoManager.MarkForEditUndo(this);
            _Coords.AddVector(offset);
            MovedFlag = true;
            InvalidateDisplay();
        }

        /// <summary>
        /// The four corners bound the flat rectangle. With no bitmap they add only Coords.
        /// </summary>
        public override void GetExtents(T3DRectPrism rect)
        {
            foreach (T3DVector p in Corners())
                rect.Include(p);
        }

        public override IViewObject GetViewObject(IDataView viewer) => new EVImageViewObj(this, viewer);

        /// <summary>
        /// The vectors are overwritten in place, so references already held to them stay valid. The
        /// Bitmap object itself is assigned, not duplicated.
        /// </summary>
        public override void AssignData(object anObj, UndoManager.AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            ImageClass other = (ImageClass)anObj;
            _Coords.AssignData(other._Coords);
            _Normal.AssignData(other._Normal);
            _UpVector.AssignData(other._UpVector);
            Image = other.Image;
            PixelSize = other.PixelSize;
        }

        /// <summary>
        /// Fresh vectors are made so that moving the copy does not also move the original.
        /// </summary>
        public override object Clone()
        {
            ImageClass copy = (ImageClass)base.Clone();
            copy._Coords = new T3DVector(_Coords);
            copy._Normal = new T3DVector(_Normal);
            copy._UpVector = new T3DVector(_UpVector);
            return copy;
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            XmlExtendedReader xreader = (XmlExtendedReader)reader;
            _Coords = (T3DVector)xreader.ReadObjectValue("Coords");
            _Normal = (T3DVector)xreader.ReadObjectValue("Normal");
            _UpVector = (T3DVector)xreader.ReadObjectValue("UpVector");
            // A missing PixelSize falls back to 0.1, the same as the property's default.
            PixelSize = xreader.ReadDouble("PixelSize", 0.1);
            string png = xreader.ReadString("Image", "");
            // An empty Image string means no picture; otherwise the Base64 text is decoded into
            // PNG bytes and loaded from a memory stream.
            Image = png.Length == 0 ? null : new Bitmap(new MemoryStream(Convert.FromBase64String(png)));
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter xwriter = (XmlExtendedWriter)writer;
            xwriter.WriteValue("Coords", _Coords);
            xwriter.WriteValue("Normal", _Normal);
            xwriter.WriteValue("UpVector", _UpVector);
            xwriter.WriteValue("PixelSize", PixelSize);
            // Whatever format the bitmap came from, it is saved as PNG. With no bitmap, an empty
            // string is written, and ReadXml turns that back into null.
            string png = "";
            if (Image != null)
                using (MemoryStream stream = new MemoryStream())
                {
                    Image.Save(stream, ImageFormat.Png);
                    png = Convert.ToBase64String(stream.ToArray());
                }
            xwriter.WriteValue("Image", png);
        }
    }
}

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Draws an ImageClass as a textured quad; the texture is made on first draw in the view's
    /// context and freed with the view object.
    /// </summary>
    public class EVImageViewObj : EVBaseViewObject
    {
        /// <summary>
        /// -1 means no texture has been created in this view's context yet.
        /// </summary>
        int _Texture = -1;
        Entities.ImageClass _Image => (Entities.ImageClass)Entity;

        public EVImageViewObj(Entities.ImageClass image, IDataView viewer)
        {
            Entity = image;
            Viewer = viewer;
        }

        void Quad(T3DVector offset, bool textured)
        {
            T3DVector[] corners = _Image.Corners();
            // Corner 0 is the lower left, but the upload starts with the bitmap's top row at
            // texture coordinate t = 0. That is why the bottom corners take t = 1, which keeps the
            // picture upright.
            float[,] uv = { { 0, 1 }, { 1, 1 }, { 1, 0 }, { 0, 0 } };
            GL.Begin(textured ? PrimitiveType.Quads : PrimitiveType.LineLoop);
            for (int i = 0; i < 4; i++)
            {
                if (textured)
                    GL.TexCoord2(uv[i, 0], uv[i, 1]);
                // A null offset draws the corners where they are; otherwise every corner is
                // shifted by the offset, as for a drag preview.
                GL.Vertex3(glControl.WorldToVector3(offset == null ? corners[i] : corners[i] + offset));
            }
            GL.End();
        }

        public override void Draw(Set<ViewObjectMode> mode)
        {
            Bitmap bitmap = _Image.Image;
            if (bitmap == null)
                return;
            // The texture is built once. The bitmap is first cloned to 32-bit ARGB, whose bytes in
            // memory are in B, G, R, A order, which matches the Bgra upload format whatever the
            // source pixel format was.
            if (_Texture == -1)
            {
                _Texture = GL.GenTexture();
                GL.BindTexture(TextureTarget.Texture2D, _Texture);
                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
                using (Bitmap argb = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    BitmapData data = argb.LockBits(new Rectangle(0, 0, argb.Width, argb.Height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, argb.Width, argb.Height, 0,
                        OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);
                    argb.UnlockBits(data);
                }
            }
            // Texturing is switched on only for this quad and off again afterwards, so later
            // drawing is untextured. The white colour leaves the texture's colours untinted.
            GL.Enable(EnableCap.Texture2D);
            GL.BindTexture(TextureTarget.Texture2D, _Texture);
            GL.Color3(Color.White);
            Quad(null, true);
            GL.Disable(EnableCap.Texture2D);
        }

        /// <summary>
        /// Pictures on frozen layers cannot be selected. The filled quad makes the whole area of
        /// the picture pickable, not just its edges.
        /// </summary>
        public override void DrawForPicking()
        {
            if (Layer.Frozen)
                return;
            glControl.AddSelectName(this);
            Quad(null, true);
        }

        public override void DrawDragOutline(T3DVector offset)
        {
            GL.Color3(glControl.GetColor(Layer.LayerColor));
            // The drag preview is an untextured outline in the layer colour, so it needs no
            // texture.
            Quad(offset, false);
        }

        /// <summary>
        /// After the texture is deleted, _Texture is reset to -1 so that the next Draw builds a new
        /// one.
        /// </summary>
        public override void FreeGlResources()
        {
            if (_Texture != -1)
                GL.DeleteTexture(_Texture);
            _Texture = -1;
        }
    }
}
