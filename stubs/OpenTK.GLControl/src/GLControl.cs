// Stand-in for OpenTK's GLControl: a UserControl whose own window carries a real OpenGL context made
// with OpenTK 2.0.0. Under Mono the window is an X11 window of System.Windows.Forms' X11 driver; on
// Windows it is the control's HWND. The context is made when the handle is and dropped with it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using OpenTK.Graphics;
using OpenTK.Platform;

namespace OpenTK
{
    public class GLControl : UserControl
    {
        static GLControl()
        {
            Toolkit.Init(new ToolkitOptions { Backend = PlatformBackend.PreferNative });
        }

        readonly GraphicsMode _Mode;
        IWindowInfo _WindowInfo;
        IGraphicsContext _Context;
        bool _VSync = true;
        Size _SwappedSize;

        public GLControl() : this(GraphicsMode.Default)
        {
        }

        public GLControl(GraphicsMode mode)
        {
            _Mode = mode ?? GraphicsMode.Default;
            // OpenGL paints the whole window; WinForms must not paint a background over it.
            SetStyle(ControlStyles.Opaque | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            DoubleBuffered = false;
        }

        /// <summary>The OpenGL context of this control's window; null before the handle exists and in the designer.</summary>
        [Browsable(false)]
        public IGraphicsContext Context => _Context;

        /// <summary>Whether buffer swaps wait for the screen's refresh; kept until the context exists.</summary>
        public bool VSync
        {
            get { return _VSync; }
            set
            {
                _VSync = value;
                if (_Context != null)
                    _Context.SwapInterval = value ? 1 : 0;
            }
        }

        /// <summary>Makes this control's context current on the calling thread.</summary>
        public void MakeCurrent()
        {
            if (_Context == null)
                throw new GraphicsContextMissingException();
            _Context.MakeCurrent(_WindowInfo);
        }

        /// <summary>Shows what was drawn into the back buffer.</summary>
        public void SwapBuffers()
        {
            if (_Context == null)
                throw new GraphicsContextMissingException();
            _Context.SwapBuffers();
            // Mesa's software driver learns a window's new size only at a buffer swap, so the first picture
            // after a resize lands in a buffer of the old size: paint once more at the size now known.
            if (_SwappedSize != ClientSize)
            {
                _SwappedSize = ClientSize;
                Invalidate();
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            if (!DesignMode)
                CreateContext();
            base.OnHandleCreated(e);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (_Context != null)
            {
                _Context.Dispose();
                _Context = null;
            }
            _WindowInfo?.Dispose();
            _WindowInfo = null;
            base.OnHandleDestroyed(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Without a context (the designer) the control shows its back colour.
            if (_Context == null)
                e.Graphics.Clear(BackColor);
            base.OnPaint(e);
        }

        protected override void OnResize(EventArgs e)
        {
            _Context?.Update(_WindowInfo);
            base.OnResize(e);
        }

        void CreateContext()
        {
            if (Configuration.RunningOnWindows)
            {
                _WindowInfo = Utilities.CreateWindowsWindowInfo(Handle);
            }
            else
            {
                // The X11 driver of System.Windows.Forms keeps its display, root window and screen in
                // static fields; the control's Handle is its X window.
                Type x11 = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11", true);
                const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
                IntPtr display = (IntPtr)x11.GetField("DisplayHandle", flags).GetValue(null);
                IntPtr root = (IntPtr)x11.GetField("RootWindow", flags).GetValue(null);
                int screen = (int)x11.GetField("ScreenNo", flags).GetValue(null);
                _WindowInfo = Utilities.CreateX11WindowInfo(display, screen, Handle, root, IntPtr.Zero);
            }
            _Context = new GraphicsContext(_Mode, _WindowInfo);
            _Context.MakeCurrent(_WindowInfo);
            ((IGraphicsContextInternal)_Context).LoadAll();
            _Context.SwapInterval = _VSync ? 1 : 0;
        }
    }
}
