using Galmevo.EVLibrary;
using Galmevo.SPUground;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.Classes;
using SD = System.Drawing;

namespace Galmevo.SPUground.ViewObjects
{
    /// <summary>
    /// Owns the OpenGL textures for the ten collar states and the deck marker; they stay valid only
    /// in the GL context that was current when this object was made, until FreeGlResources is
    /// called.
    /// </summary>
    public class SPHoleBitmaps : ITextureProvider
    {
        /// <summary>
        /// holds the openGL texture id for the deck marker
        /// </summary>
        private int _DeckTexture;

        /// <summary>
        /// holds the openGL texture ids for the collars
        /// </summary>
        private int[] _CollarTextures = new int[10];

        /// <summary>
        /// constructor
        /// </summary>
        public SPHoleBitmaps(EVOpenGLControl glControl)
        {
            // The context must be current before textures are generated, or they end up in another
            // context.
            glControl.MakeCurrent();
            InitialiseTextures();
        }

        /// <summary>
        /// get the deck texture
        /// </summary>
        public int DeckTexture { get { return _DeckTexture; } }

        /// <summary>
        /// get the collar textures, 0 to 9
        /// </summary>
        public int CollarTextures(int i)
        {
            // Valid indices are 0 to 9; anything else throws.
            return _CollarTextures[i];
        }

        #region --------------------- Initalisation ---------------------

        /// <summary>
        /// Initialise the textures for the holes
        /// </summary>
        private void InitialiseTextures()
        {
            // The array index matches the resource order below, so index n is HoleFireState n1.
            GL.GenTextures(10, _CollarTextures);

            InitialiseTexture(Galmevo.SPUground.Properties.Resources.HoleFireState01, _CollarTextures[0]);
            InitialiseTexture(Galmevo.SPUground.Properties.Resources.HoleFireState11, _CollarTextures[1]);
            InitialiseTexture(Galmevo.SPUground.Properties.Resources.HoleFireState21, _CollarTextures[2]);
            InitialiseTexture(Galmevo.SPUground.Properties.Resources.HoleFireState31, _CollarTextures[3]);
            InitialiseTexture(Galmevo.SPUground.Properties.Resources.HoleFireState41, _CollarTextures[4]);
            InitialiseTexture(Galmevo.SPUground.Properties.Resources.HoleFireState51, _CollarTextures[5]);
            InitialiseTexture(Galmevo.SPUground.Properties.Resources.HoleFireState61, _CollarTextures[6]);
            InitialiseTexture(Galmevo.SPUground.Properties.Resources.HoleFireState71, _CollarTextures[7]);
            InitialiseTexture(Galmevo.SPUground.Properties.Resources.HoleFireState81, _CollarTextures[8]);
            InitialiseTexture(Galmevo.SPUground.Properties.Resources.HoleFireState91, _CollarTextures[9]);

            _DeckTexture = GL.GenTexture();
            InitialiseTexture(Galmevo.SPUground.Properties.Resources.ChargeExplosion1
                , _DeckTexture);
        }

        /// <summary>
        /// Initialise the texture given
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="texture"></param>
        private void InitialiseTexture(Bitmap bitmap, int texture)
        {
            GL.BindTexture(TextureTarget.Texture2D, texture);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter,
                (int)TextureMagFilter.Linear);
            // The min filter is set from the mag filter enum; since no mipmaps are uploaded it
            // must stay a non-mipmap mode or the texture is incomplete.
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter,
                (int)TextureMagFilter.Linear);

            // Locked as 32bpp ARGB, which is stored in memory as BGRA bytes, so the upload uses
            // the Bgra format.
            BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height),
                 ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, bitmap.Width, bitmap.Height,
                0, OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);
            bitmap.UnlockBits(data);
        }
        #endregion

        /// <summary>
        /// delete the textures
        /// </summary>
        public void FreeGlResources()
        {
            // Must run with the same context current; using the ids afterwards refers to deleted
            // textures.
            GL.DeleteTextures(_CollarTextures.Length, _CollarTextures);
            GL.DeleteTexture(_DeckTexture);
        }

        /// <summary>
        /// Get Texture ID by Hole Fire State
        /// </summary>
        /// <param name="i">The Index of Collar Texture</param>
        /// <returns></returns>
        public int GetTexture(int i)
        {
            // -1 is the key for the deck texture; any other value must be 0 to 9.
            if (i == -1)
            {
                return _DeckTexture;
            }
            return _CollarTextures[i];
        }

        /// <summary>
        /// size in pixels of the collar bitmap - must match bmp file to an extent
        /// </summary>
        public static Size CollarBitmapSize = new Size(32, 32);
    }
}
