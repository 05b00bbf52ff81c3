// Stand-in for DevExpress.Utils image collections and tool tip controllers, built on System.Drawing and
// the WinForms ToolTip.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>The images of an image collection (null for an index with no image).</summary>
    public partial class Images : Collection<Image>
    {
        public new Image this[int index] { get => index >= 0 && index < Count ? base[index] : null; set => base[index] = value; }

        /// <summary>Names an image (the designer's record; images are looked up by index here).</summary>
        public void SetKeyName(int index, string name) { }
    }

    /// <summary>The serialised images of an image collection (as held in a form's resources).</summary>
    [Serializable]
    public partial class ImageCollectionStreamer
    {
        public ImageCollectionStreamer(IEnumerable<Image> images) { Images = new List<Image>(images); }
        public List<Image> Images { get; }
    }

    public partial class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection() { }
        public ImageCollection(IContainer container) { container?.Add(this); }

        public Images Images { get; } = new Images();

        public ImageCollectionStreamer ImageStream
        {
            get => new ImageCollectionStreamer(Images);
            set { Images.Clear(); if (value != null) foreach (var i in value.Images) Images.Add(i); }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A rich tool tip (an editor button's tip, read from resources).</summary>
    [Serializable]
    public partial class SuperToolTip
    {
    }

    public partial class ToolTipControlInfo
    {
        public ToolTipControlInfo(object obj, string text) { Object = obj; Text = text; }
        public object Object { get; }
        public string Text { get; set; }
    }

    public partial class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, Point position) { SelectedControl = control; ControlMousePosition = position; }
        public Control SelectedControl { get; }
        public Point ControlMousePosition { get; }
        public ToolTipControlInfo Info { get; set; }
    }

    public partial class ToolTipControllerShowEventArgs : EventArgs
    {
        public ToolTipControllerShowEventArgs(string toolTip) { ToolTip = toolTip; }
        public string ToolTip { get; set; }
    }

    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);
    public delegate void ToolTipControllerBeforeShowEventHandler(object sender, ToolTipControllerShowEventArgs e);

    /// <summary>
    /// Shows tool tips for the controls attached to it: on mouse move it asks GetActiveObjectInfo for the
    /// object under the mouse and shows its text (after BeforeShow) when the object changes.
    /// </summary>
    public partial class ToolTipController : Component
    {
        private readonly ToolTip _tip = new ToolTip();
        private object _shownFor;

        public ToolTipController() { }
        public ToolTipController(IContainer container) { container?.Add(this); }

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;
        public event ToolTipControllerBeforeShowEventHandler BeforeShow;

        /// <summary>Starts showing tips for a control (the controls that take a controller call this).</summary>
        public void Attach(Control control)
        {
            control.MouseMove += (s, e) => OnMouseMove(control, e.Location);
            control.MouseLeave += (s, e) => { _tip.Hide(control); _shownFor = null; };
        }

        private void OnMouseMove(Control control, Point location)
        {
            var args = new ToolTipControllerGetActiveObjectInfoEventArgs(control, location);
            GetActiveObjectInfo?.Invoke(this, args);
            object key = args.Info?.Object;
            if (Equals(key, _shownFor)) return;
            _shownFor = key;
            _tip.Hide(control);
            if (args.Info == null || string.IsNullOrEmpty(args.Info.Text)) return;
            var show = new ToolTipControllerShowEventArgs(args.Info.Text);
            BeforeShow?.Invoke(this, show);
            if (!string.IsNullOrEmpty(show.ToolTip)) _tip.Show(show.ToolTip, control, location.X + 12, location.Y + 18);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _tip.Dispose();
            base.Dispose(disposing);
        }
    }
}
