/*
 * Message carrying one NotificationFindHolesRequestType value; the parameterless constructor
 * leaves it at the enum's default.
 */
using Calnoza.WinForms;
using Galmevo.CommonDesign;

namespace Galmevo.SPUground.Classes
{
    public class NotificationFindHolesRequest : NotificationMessage
    {
        public NotificationFindHolesRequestType _Type;
        public NotificationFindHolesRequest() { }
        public NotificationFindHolesRequest(NotificationFindHolesRequestType type) { _Type = type; }
    }
}
