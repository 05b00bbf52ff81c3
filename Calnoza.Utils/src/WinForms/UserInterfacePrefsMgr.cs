using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Calnoza.WinForms {
    /// <summary>
    /// What of a form's place UserInterfacePrefsMgr remembers: its position (fixed-size forms), its
    /// size, both, or neither (only the remembered properties). The names are those the forms use.
    /// </summary>
    public enum UIPrefsFormResize {
        ElementsOnly = 0,

        Fixed = 1,
        Minimal = 1,
        Dialogs = 1,

        SizeOnly = 2,
        Size_Only = 2,
        siz = 2,
        Size = 2,
        Width = 2,
        HeightWidth = 2,
        MinSizeOnly = 2,

        Both = 3,
        RESIZE_BOTH = 3,
        All = 3,
        AllProperties = 3,
        AllowResize = 3,
        Normal = 3,
        Yes = 3,
        ResizeSizeable = 3,
        TYPE_Resize = 3,
        WithSize = 3,
        SizeAndLocation = 3,
        SizeLocation = 3,
        FormSizeAndLocation = 3,
        SizeAndPosn = 3,
        SizeAndPosition = 3,
        PositionSize = 3,
        SavePosAndSize = 3
    }

    /// <summary>
    /// Remembers a form's position and size, and chosen properties of the form and its controls,
    /// in the user's preferences between runs. RememberForm and RememberProperty restore what was
    /// saved; Save stores the present values.
    /// </summary>
    public class UserInterfacePrefsMgr {
        public const UIPrefsFormResize FIXED_SIZE = UIPrefsFormResize.Fixed;

        private const string PREF_NODENAME = "UIPrefs";
        private const int REMEMBER_LOCATION = 1;
        private const int REMEMBER_SIZE = 2;
        private const BindingFlags MEMBER_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private readonly Form _Form;
        private UIPrefsFormResize _Mode;
        private readonly List<KeyValuePair<object, string>> _Properties = new List<KeyValuePair<object, string>> ();

        public UserInterfacePrefsMgr (Form form) {
            _Form = form;
        }

        private string PrefPath (string item) => PREF_NODENAME + "/" + _Form.GetType ().Name + "/" + item;

        private bool Sizeable => _Form.FormBorderStyle == FormBorderStyle.Sizable || _Form.FormBorderStyle == FormBorderStyle.SizableToolWindow;

        /// <summary>
        /// Restores the form's saved position and size as far as mode asks; a position that is on no
        /// screen now is ignored, and a size only applies to a sizeable form.
        /// </summary>
        public void RememberForm (UIPrefsFormResize mode = UIPrefsFormResize.Both) {
            _Mode = mode;
            int[] r = AppUtils.UserData.asString (PrefPath ("Bounds"), "").Split (',')
                .Select (s => int.TryParse (s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : int.MinValue).ToArray ();
            if (r.Length != 4 || r.Contains (int.MinValue))
                return;
            var bounds = new Rectangle (r[0], r[1], r[2], r[3]);

            if (((int)mode & REMEMBER_LOCATION) != 0 && Screen.AllScreens.Any (s => s.WorkingArea.IntersectsWith (bounds))) {
                _Form.StartPosition = FormStartPosition.Manual;
                _Form.Location = bounds.Location;
            }
            if (((int)mode & REMEMBER_SIZE) != 0 && Sizeable) {
                _Form.Size = bounds.Size;
                if (AppUtils.UserData.asString (PrefPath ("Maximized"), "") == bool.TrueString)
                    _Form.WindowState = FormWindowState.Maximized;
            }
        }

        /// <summary>
        /// As RememberForm(mode): size and position for a resizable form, position alone otherwise.
        /// </summary>
        public void RememberForm (bool allowResize) => RememberForm (allowResize ? UIPrefsFormResize.Both : FIXED_SIZE);

        /// <summary>
        /// Remembers a property or field (public or not) of target, the form or one of its parts,
        /// and restores its saved value now.
        /// </summary>
        public void RememberProperty (object target, string member) {
            if (target == null)
                return;
            _Properties.Add (new KeyValuePair<object, string> (target, member));
            string saved = AppUtils.UserData.asString (PropertyPath (target, member), "");
            if (saved.Length == 0 || !FindMember (target, member, out Type type, out Action<object> set, out _))
                return;
            if (type == typeof (object)) {
                // Stored with its type's name, so an editor's EditValue comes back as the same type.
                int bar = saved.IndexOf ('|');
                if (bar < 0)
                    return;
                type = Type.GetType (saved.Substring (0, bar)) ?? typeof (string);
                saved = saved.Substring (bar + 1);
            }
            try {
                set (TypeDescriptor.GetConverter (type).ConvertFromInvariantString (saved));
            } catch (Exception) {
                // A saved value that no longer converts to the member's type keeps the default.
            }
        }

        /// <summary>
        /// Stores the form's position and size (if RememberForm was called) and the remembered
        /// properties.
        /// </summary>
        public void Save () {
            if (_Mode != UIPrefsFormResize.ElementsOnly) {
                Rectangle r = _Form.WindowState == FormWindowState.Normal ? _Form.Bounds : _Form.RestoreBounds;
                AppUtils.UserData.SetValue (PrefPath ("Bounds"), string.Format (CultureInfo.InvariantCulture, "{0},{1},{2},{3}", r.X, r.Y, r.Width, r.Height));
                AppUtils.UserData.SetValue (PrefPath ("Maximized"), (_Form.WindowState == FormWindowState.Maximized).ToString ());
            }
            foreach (KeyValuePair<object, string> p in _Properties) {
                if (!FindMember (p.Key, p.Value, out Type type, out _, out Func<object> get))
                    continue;
                object value = get ();
                if (value == null)
                    continue;
                TypeConverter converter = TypeDescriptor.GetConverter (value.GetType ());
                if (!converter.CanConvertTo (typeof (string)))
                    continue;
                string text = converter.ConvertToInvariantString (value);
                if (type == typeof (object))
                    text = value.GetType ().FullName + "|" + text;
                AppUtils.UserData.SetValue (PropertyPath (p.Key, p.Value), text);
            }
        }

        private string PropertyPath (object target, string member) {
            string name = target == _Form ? "Form" : (target as Control)?.Name;
            if (string.IsNullOrEmpty (name))
                name = target.GetType ().Name;
            return PrefPath (name + "." + member);
        }

        private static bool FindMember (object target, string member, out Type type, out Action<object> set, out Func<object> get) {
            for (Type t = target.GetType (); t != null; t = t.BaseType) {
                PropertyInfo property = t.GetProperty (member, MEMBER_FLAGS);
                if (property != null && property.CanRead && property.CanWrite && property.GetIndexParameters ().Length == 0) {
                    type = property.PropertyType;
                    set = v => property.SetValue (target, v);
                    get = () => property.GetValue (target);
                    return true;
                }
                FieldInfo field = t.GetField (member, MEMBER_FLAGS);
                if (field != null && !field.IsInitOnly) {
                    type = field.FieldType;
                    set = v => field.SetValue (target, v);
                    get = () => field.GetValue (target);
                    return true;
                }
            }
            type = null;
            set = null;
            get = null;
            return false;
        }
    }
}
