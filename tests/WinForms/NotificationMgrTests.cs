/*
 * Checks that a notification posted through the static NotificationMgr reaches an observer that
 * stays registered, and does not reach one that was registered and then removed again.
 */
using System.Collections.Generic;
using Calnoza.WinForms;
using Xunit;

namespace Tests.WinForms
{
    public class NotificationMgrTests
    {
        private class Observer : INotifyObserver
        {
            public readonly List<NotificationMessage> Received = new List<NotificationMessage>();
            public void Notification(NotificationMessage anObject) => Received.Add(anObject);
        }

        [Fact]
        public void PostNotification_ReachesRegisteredObserver_NotUnregisteredOne()
        {
            var registered = new Observer();
            var unregistered = new Observer();
            NotificationMgr.RegisterObserver(registered);
            NotificationMgr.RegisterObserver(unregistered);
            NotificationMgr.UnRegisterObserver(unregistered);
            try
            {
                var message = new NotifyPreferencesUpdated();
                NotificationMgr.PostNotification(message);

                // Assert.Single fails unless exactly one message arrived, and Assert.Same requires
                // the very object that was posted; both are checked as soon as PostNotification
                // returns.
                Assert.Same(message, Assert.Single(registered.Received));
                Assert.Empty(unregistered.Received);
            }
            finally
            {
                // Observers are held statically, so this one is removed even when an assertion
                // fails.
                NotificationMgr.UnRegisterObserver(registered);
            }
        }
    }
}
