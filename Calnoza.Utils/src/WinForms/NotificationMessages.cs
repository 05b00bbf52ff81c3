namespace Calnoza.WinForms {
    // The messages the program's parts post through NotificationMgr. Objects of the higher parts
    // (entities, planes, tools, owners) travel as object; receivers cast them.

    /// <summary>The selection of the current project changed.</summary>
    public class NotificationSelectionChanged : NotificationMessage {
    }

    /// <summary>An entity was added to or deleted from its owner.</summary>
    public class NotificationAddDeleteEntity : NotificationMessage {
        public object _Entity;
        public NotificationAddDeleteEntity (object entity) { _Entity = entity; }
    }

    /// <summary>Many entities were added or deleted at once; receivers refresh everything.</summary>
    public class NotificationMassAddDelete : NotificationMessage {
    }

    /// <summary>An owner reloaded its content.</summary>
    public class NotifyOwnerRefreshed : NotificationMessage {
        public object _Owner;
        public NotifyOwnerRefreshed (object owner) { _Owner = owner; }
    }

    /// <summary>An error to be shown to the user.</summary>
    public class NotificationInformError : NotificationMessage {
        public string _Message;
        public NotificationInformError (string message) { _Message = message; }
    }

    /// <summary>The project changed; _IsDirty is set when it now needs saving.</summary>
    public class NotificationProjectChanged : NotificationMessage {
        public bool _IsDirty;
        public NotificationProjectChanged () { }
        public NotificationProjectChanged (bool isDirty) { _IsDirty = isDirty; }
    }

    /// <summary>The undo or redo state changed.</summary>
    public class NotificationUndoStateChanged : NotificationMessage {
    }

    /// <summary>The user's preferences changed.</summary>
    public class NotifyPreferencesUpdated : NotificationMessage {
    }

    /// <summary>The horizon (strata) names changed.</summary>
    public class NotifyHorizonsUpdated : NotificationMessage {
    }

    /// <summary>Progress of a long job: _Percent from 0 to 100, or -1 to show _Message alone.</summary>
    public class NotificationStatusProgress : NotificationMessage {
        public double _Percent;
        public string _Message;
        public NotificationStatusProgress (double percent, string message) {
            _Percent = percent;
            _Message = message;
        }
    }

    /// <summary>A view enters a mode (for example "RingView") on a target.</summary>
    public class NotificationEnterMode : NotificationMessage {
        public string _Mode;
        public object _Target;
        public NotificationEnterMode (string mode, object target) {
            _Mode = mode;
            _Target = target;
        }
    }

    /// <summary>A view leaves a mode.</summary>
    public class NotificationExitMode : NotificationMessage {
        public string _Mode;
        public NotificationExitMode (string mode) { _Mode = mode; }
    }

    /// <summary>Save the current view under a name.</summary>
    public class NotificationSaveView : NotificationMessage {
        public string _Name;
        public NotificationSaveView (string name) { _Name = name; }
    }

    /// <summary>Restore the view saved under a name.</summary>
    public class NotificationRestoreView : NotificationMessage {
        public string _Name;
        public NotificationRestoreView (string name) { _Name = name; }
    }

    /// <summary>Look at the view from the other side (_Reverse) or from the front.</summary>
    public class NotificationReverseView : NotificationMessage {
        public bool _Reverse;
        public NotificationReverseView (bool reverse) { _Reverse = reverse; }
    }

    /// <summary>Show only the current ring in the ring view.</summary>
    public class NotificationRingViewOnlyCurrent : NotificationMessage {
    }

    /// <summary>A floating window was shown, hidden or moved.</summary>
    public class NotificationFloatingWindow : NotificationMessage {
    }

    /// <summary>The licence changed.</summary>
    public class NotificationLicenceChanged : NotificationMessage {
    }

    /// <summary>The blast's product selector changed.</summary>
    public class Notify_SelectorChg : NotificationMessage {
    }

    /// <summary>The active tool of a view changed to _NewTool.</summary>
    public class NotifyToolChanged : NotificationMessage {
        public object _NewTool;
        public NotifyToolChanged (object newTool) { _NewTool = newTool; }
    }
}

namespace QuateLio {
    /// <summary>
    /// The display language changed. Its callers name it in QuateLio; it stands here, beside the
    /// base class that QuateLio (below this part) cannot see.
    /// </summary>
    public class NotificationCultureChanged : Calnoza.WinForms.NotificationMessage {
    }
}
