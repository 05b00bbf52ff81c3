using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Calnoza.WinForms {
    /// <summary>
    /// A button of MessageBoxEnh: its text, the value Show returns when it is chosen, and a hint
    /// shown when the pointer rests on it. A default button is the one Enter chooses; a cancel
    /// button is the one Esc or closing the box chooses.
    /// </summary>
    public class MessageBoxEnhButton {
        public string Text { get; }
        public int Value { get; }
        public string Hint { get; }
        public bool DefaultButton { get; internal set; }
        public bool CancelButton { get; internal set; }

        public MessageBoxEnhButton (string text, int value, string hint, bool defaultButton = false, bool cancelButton = false) {
            Text = text;
            Value = value;
            Hint = hint;
            DefaultButton = defaultButton;
            CancelButton = cancelButton;
        }
    }

    /// <summary>
    /// A message box whose buttons can be the standard ones, given ones with hints, or both. The
    /// overloads with given buttons return the chosen button's value, or -1 when the box is closed
    /// and none of its buttons is a cancel button.
    /// </summary>
    public static class MessageBoxEnh {
        public const int Closed = -1;

        public static DialogResult Show (string text) => Show (null, text, "", MessageBoxButtons.OK, MessageBoxIcon.None);

        public static DialogResult Show (string text, string caption) => Show (null, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);

        public static DialogResult Show (IWin32Window owner, string text, string caption) => Show (owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);

        public static DialogResult Show (string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => Show (null, text, caption, buttons, icon);

        public static DialogResult Show (IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
            List<MessageBoxEnhButton> list = StandardButtons (buttons);
            return (DialogResult)ShowBox (owner, text, caption, icon, list, list.Any (b => b.CancelButton));
        }

        /// <summary>
        /// An information box that shows an error code with its caption.
        /// </summary>
        public static DialogResult Show (string text, string caption, frmMsgBox.DlgType type, string errorCode) {
            string fullCaption = string.IsNullOrEmpty (errorCode) ? caption : caption + " [" + errorCode + "]";
            return Show (null, text, fullCaption, MessageBoxButtons.OK, frmMsgBox.IconOf (type));
        }

        /// <summary>
        /// The standard buttons (none when null) with the given ones: a given button with a standard
        /// button's value takes its place, the others follow.
        /// </summary>
        public static int Show (string text, string caption, MessageBoxButtons? buttons, MessageBoxIcon icon, params MessageBoxEnhButton[] extraButtons) {
            return Show (null, text, caption, true, buttons, icon, extraButtons);
        }

        public static int Show (IWin32Window owner, string text, string caption, bool allowClose, MessageBoxButtons? buttons, MessageBoxIcon icon, params MessageBoxEnhButton[] extraButtons) {
            List<MessageBoxEnhButton> list = buttons.HasValue ? StandardButtons (buttons.Value) : new List<MessageBoxEnhButton> ();
            foreach (MessageBoxEnhButton extra in extraButtons ?? new MessageBoxEnhButton[0]) {
                if (extra.DefaultButton)
                    list.ForEach (b => b.DefaultButton = false);
                if (extra.CancelButton)
                    list.ForEach (b => b.CancelButton = false);
                int inx = list.FindIndex (b => b.Value == extra.Value);
                if (inx >= 0)
                    list[inx] = extra;
                else
                    list.Add (extra);
            }
            return ShowBox (owner, text, caption, icon, list, allowClose);
        }

        internal static int ShowBox (IWin32Window owner, string text, string caption, MessageBoxIcon icon, List<MessageBoxEnhButton> buttons, bool allowClose) {
            using (frmMsgBox box = new frmMsgBox (text, caption, icon, buttons, allowClose, false)) {
                box.ShowDialog (owner);
                return box.Result;
            }
        }

        internal static List<MessageBoxEnhButton> StandardButtons (MessageBoxButtons buttons) {
            var list = new List<MessageBoxEnhButton> ();
            void Add (DialogResult result, bool isDefault = false, bool isCancel = false) =>
                list.Add (new MessageBoxEnhButton (result.ToString (), (int)result, "", isDefault, isCancel));

            switch (buttons) {
                case MessageBoxButtons.OK:
                    Add (DialogResult.OK, true, true);
                    break;
                case MessageBoxButtons.OKCancel:
                    Add (DialogResult.OK, true);
                    Add (DialogResult.Cancel, false, true);
                    break;
                case MessageBoxButtons.YesNo:
                    Add (DialogResult.Yes, true);
                    Add (DialogResult.No);
                    break;
                case MessageBoxButtons.YesNoCancel:
                    Add (DialogResult.Yes, true);
                    Add (DialogResult.No);
                    Add (DialogResult.Cancel, false, true);
                    break;
                case MessageBoxButtons.RetryCancel:
                    Add (DialogResult.Retry, true);
                    Add (DialogResult.Cancel, false, true);
                    break;
                case MessageBoxButtons.AbortRetryIgnore:
                    Add (DialogResult.Abort, true);
                    Add (DialogResult.Retry);
                    Add (DialogResult.Ignore);
                    break;
            }
            return list;
        }
    }

    /// <summary>
    /// Asks the user for a line of text.
    /// </summary>
    public static class InputBoxEnh {
        public static DialogResult Show (string prompt, string caption, out string value) =>
            Show (prompt, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.None, out value);

        /// <summary>
        /// Returns the button chosen; value holds the text entered (empty when the box was cancelled).
        /// </summary>
        public static DialogResult Show (string prompt, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, out string value) {
            List<MessageBoxEnhButton> list = MessageBoxEnh.StandardButtons (buttons);
            using (frmMsgBox box = new frmMsgBox (prompt, caption, icon, list, list.Any (b => b.CancelButton), true)) {
                box.ShowDialog (AppUtils.MainForm);
                DialogResult result = (DialogResult)box.Result;
                value = result == DialogResult.OK || result == DialogResult.Yes ? box.InputText : "";
                return result;
            }
        }
    }
}
