/*
 * Keeps one process-wide list of floating tool windows, sorted by caption, and saves and restores
 * their on-screen layout through XML. AddWindow and CloseAllForms change the list and then post a
 * NotificationFloatingWindow so listeners can react. To save, XFloatingWindowManager snapshots
 * each Form's bounds, window state and visibility into XFloatingWindow records. To load, the same
 * snapshot is built, the stored records are read into it, and they are then copied back onto the
 * forms by position. The single instance is created lazily by the nested holder on first use of
 * Instance.
 */
using System;
using System.Collections.Generic;

using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

using System.Windows.Forms;

using Galmevo.EVLibrary;
using Galmevo.SPUground.Classes;
using QuateLio;
using Calnoza.WinForms;
using Calnoza.Utils.IO;

namespace Galmevo.SPUground.Classes
{
    public class FloatingWindowManager : IXmlSerializable
    {
        /// <summary>
        /// Reading Instance is what first runs the Nested static constructor, so the manager exists
        /// only from the first such read onward.
        /// </summary>
        public static FloatingWindowManager Instance { get { return Nested.FloatingWindowManager; } }

        /// <summary>
        /// Shared by every static member through Instance; AddWindow keeps it in ascending caption
        /// order.
        /// </summary>
        List<IFloatingWindow> _Windows = new List<IFloatingWindow>();
        FloatingWindowManager()
        {
            // Don't call methods on the Main Form in here – as this is only created once (lazy loading) the Main Form *may* not exist at the time
        }

        /// <summary>
        /// Returns the live list itself, so anything added or removed through it skips the caption
        /// sort and the notification that AddWindow and CloseAllForms perform.
        /// </summary>
        public static List<IFloatingWindow> Windows { get { return Instance._Windows; } }
        public static void Initialize() { }

        public static void AddWindow(IFloatingWindow win)
        {
            // The window is appended first and then the whole list is re-sorted by an exchange
            // sort on Caption.CompareTo. For example, captions B, A, C become A, B, C after one
            // swap at i=0, k=1, and later pairs are already in order.
            Instance._Windows.Add(win);
            for (int i = 0; i < Instance._Windows.Count - 1; i++)
                for (int k = i + 1; k < Instance._Windows.Count; k++)
                    if (Instance._Windows[i].Caption.CompareTo(Instance._Windows[k].Caption) > 0)
                    {
                        IFloatingWindow tmp = Instance._Windows[i];
                        Instance._Windows[i] = Instance._Windows[k];
                        Instance._Windows[k] = tmp;
                    }
            // Posted after sorting, so listeners that read Windows see the final order.
            NotificationMgr.PostNotification(new NotificationFloatingWindow());
        }

        public static void CloseAllForms()
        {
            // Each window is told to close before the list is emptied, and the list is then
            // cleared in one step rather than by one Remove per window.
            foreach (IFloatingWindow win in Instance._Windows)
                win.ForceClose();

            Instance._Windows.Clear();
            NotificationMgr.PostNotification(new NotificationFloatingWindow());
        }

        /// <summary>
        /// Acts as a toggle. A minimized form is restored, a hidden one is shown owned by the main
        /// form, and a visible normal or maximized one is hidden. Minimized is tested first, so
        /// this call never hides a minimized form.
        /// </summary>
        public static void ShowWindow(Form form)
        {
            if (form.WindowState == FormWindowState.Minimized)
                form.WindowState = FormWindowState.Normal;
            else if (!form.Visible)
                form.Show(AppUtils.MainForm);
            else form.Hide();
        }

        #region IXmlSerializable Methods
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Wraps the live windows in a snapshot before reading; the layout read goes into the
            // snapshot's list and from there back onto the forms.
            XFloatingWindowManager xFloatingWindowManager = new XFloatingWindowManager(_Windows);
            xFloatingWindowManager.ReadXml(reader);
            xFloatingWindowManager.Restore(_Windows);
        }

        public void WriteXml(XmlWriter writer)
        {
            // Saving writes a fresh snapshot of the current Form windows in list order, which is
            // the order Restore later relies on.
            XFloatingWindowManager xFloatingWindowManager = new XFloatingWindowManager(_Windows);
            xFloatingWindowManager.WriteXml(writer);
        }
        #endregion

        /// <summary>
        /// Holder whose explicit static constructor makes the runtime create the manager once, on
        /// first access, even across threads.
        /// </summary>
        class Nested
        {
            static internal readonly FloatingWindowManager FloatingWindowManager;
            static Nested() { FloatingWindowManager = new FloatingWindowManager(); }
        }
    }

    /// <summary>
    /// Stored layout of one window: bounds, window state and visibility. ReadXml and WriteXml must
    /// keep their element names identical.
    /// </summary>
    [Calnoza.Utils.IO.XSerializable]
    public class XFloatingWindow : IXmlSerializable
    {
        public System.Drawing.Rectangle _Rect;
        public FormWindowState _WindowState;
        public bool _Visible;

        #region Constructors
        public XFloatingWindow() { }

        public XFloatingWindow(System.Drawing.Rectangle rect, FormWindowState windowState, bool visible)
        {
            _Rect = rect;
            _WindowState = windowState;
            _Visible = visible;
        }
        #endregion

        #region IXmlSerializable Methods
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader eReader = reader as XmlExtendedReader;
            // Missing rectangle elements read as 0 and a missing Visible reads as true, so an
            // incomplete record restores a zero-sized but visible window.
            _Rect = new System.Drawing.Rectangle(new System.Drawing.Point(eReader.ReadInt("RectLeft", 0),
                                                                           eReader.ReadInt("RectTop", 0)),
                                                                           new System.Drawing.Size(eReader.ReadInt("RectWidth", 0),
                                                                                                   eReader.ReadInt("RectHeight", 0)));
            _WindowState = (FormWindowState)eReader.ReadEnum("WindowState", typeof(FormWindowState));
            _Visible = eReader.ReadBool("Visible", true);
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter eWriter = writer as XmlExtendedWriter;
            // Left, Top, Width and Height are written rather than Right and Bottom, matching the
            // Point and Size that ReadXml rebuilds.
            eWriter.WriteValue("RectLeft", _Rect.Left);
            eWriter.WriteValue("RectTop", _Rect.Top);
            eWriter.WriteValue("RectWidth", _Rect.Width);
            eWriter.WriteValue("RectHeight", _Rect.Height);
            eWriter.WriteValue("WindowState", _WindowState);
            eWriter.WriteValue("Visible", _Visible);
        }
        #endregion
    }

    [Calnoza.Utils.IO.XSerializable]
    public class XFloatingWindowManager : IXmlSerializable
    {
        /// <summary>
        /// One record per Form window, in the order of the list given to the constructor; ReadXml
        /// fills this same list.
        /// </summary>
        private List<XFloatingWindow> _windows = new List<XFloatingWindow>();

        #region Constructors
        public XFloatingWindowManager(List<IFloatingWindow> windows)
        {
            // Windows that are not Forms get no record, so record indexes count Forms only.
            foreach (IFloatingWindow iFWin in windows)
            {
                Form win = iFWin as Form;
                if (win != null)
                    _windows.Add(new XFloatingWindow(new System.Drawing.Rectangle(win.Location, win.Size), win.WindowState, win.Visible));
            }
        }
        #endregion

        /// <summary>
        /// Puts the layout read back onto the windows that are Forms, in the order the constructor
        /// takes them; windows past the end of the layout keep their own.
        /// </summary>
        public void Restore(List<IFloatingWindow> windows)
        {
            // i counts only Forms that received a record. With windows A (Form), B (not a Form), C
            // (Form) and two records, A gets record 0, B is skipped and C gets record 1. Pairing
            // is by position alone, so a window added or removed between save and load shifts
            // which record each Form receives.
            int i = 0;
            foreach (IFloatingWindow iFWin in windows)
            {
                Form win = iFWin as Form;
                if (win == null || i >= _windows.Count)
                    continue;
                win.Bounds = _windows[i]._Rect;
                win.WindowState = _windows[i]._WindowState;
                win.Visible = _windows[i]._Visible;
                i++;
            }
        }

        #region IXmlSerializable Methods
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader eReader = reader as XmlExtendedReader;
            // Uses the same Windows element name that WriteXml writes.
            eReader.ReadList("Windows", _windows);
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter eWriter = writer as XmlExtendedWriter;
            eWriter.WriteList("Windows", _windows);
        }
        #endregion
    }
}
