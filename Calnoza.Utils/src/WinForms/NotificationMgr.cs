using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Calnoza.WinForms {
    /// <summary>
    /// Base of the messages passed between the program's windows and documents. Receivers act on
    /// the message's type and on the fields a subclass carries.
    /// </summary>
    public class NotificationMessage {
    }

    /// <summary>
    /// Implemented by whatever wants the messages posted through NotificationMgr.
    /// </summary>
    public interface INotifyObserver {
        void Notification (NotificationMessage anObject);
    }

    /// <summary>
    /// The program-wide list of observers. A message posted reaches every observer registered at
    /// the time it is posted, in the order they registered.
    /// </summary>
    public static class NotificationMgr {
        private static readonly List<INotifyObserver> _Observers = new List<INotifyObserver> ();

        public static void RegisterObserver (INotifyObserver observer) {
            lock (_Observers) {
                if (observer != null && !_Observers.Contains (observer))
                    _Observers.Add (observer);
            }
        }

        public static void UnRegisterObserver (INotifyObserver observer) {
            lock (_Observers) {
                _Observers.Remove (observer);
            }
        }

        /// <summary>
        /// Queues the message to the main form's thread and returns at once, so the observers see it
        /// after the work that posted it is done (SendNotification delivers at once); without a
        /// main form window it is delivered now.
        /// </summary>
        public static void PostNotification (NotificationMessage message) {
            Form main = AppUtils.MainForm;
            if (main != null && main.IsHandleCreated)
                main.BeginInvoke (new Action<NotificationMessage> (Deliver), message);
            else
                Deliver (message);
        }

        /// <summary>
        /// Delivers the message on the main form's thread and returns when every observer has it.
        /// </summary>
        public static void SendNotification (NotificationMessage message) {
            Form main = AppUtils.MainForm;
            if (main != null && main.IsHandleCreated && main.InvokeRequired)
                main.Invoke (new Action<NotificationMessage> (Deliver), message);
            else
                Deliver (message);
        }

        private static void Deliver (NotificationMessage message) {
            // A copy, so an observer may register or unregister while it handles the message.
            INotifyObserver[] observers;
            lock (_Observers) {
                observers = _Observers.ToArray ();
            }
            foreach (INotifyObserver observer in observers) {
                // One that unregistered while an earlier observer handled the message is skipped.
                lock (_Observers) {
                    if (!_Observers.Contains (observer))
                        continue;
                }
                observer.Notification (message);
            }
        }
    }
}
