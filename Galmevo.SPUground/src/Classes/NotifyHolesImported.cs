/*
 * Message reporting counts from a hole import: added, added without location, given invalid
 * property values, modified, and removed.
 */
using System;
using System.Linq;
using Calnoza.WinForms;
using Newtonsoft.Json.Linq;

namespace Galmevo.SPUground.Classes
{
    public class NotifyHolesImported : NotificationMessage
    {
        public NotifyHolesImported() { holesAdded = 0; holesAddedWithNoLocation = 0; holesModified = 0; holesGivenInvalidPropertyValues = 0; }
        /// <summary>
        /// Chains to the parameterless constructor, so every count starts at 0, and omitted
        /// optional counts stay 0.
        /// </summary>
        public NotifyHolesImported(int holesAdded, int holesModified, int? holesRemoved = null, int? holesAddedWithNoLocation = null, int? holesGivenInvalidPropertyValues = null) : this() {
            HolesAdded = holesAdded;
            HolesAddedWithNoLocation = holesAddedWithNoLocation ?? 0;
            HolesGivenInvalidPropertyValues = holesGivenInvalidPropertyValues ?? 0;
            HolesModified = holesModified;
            this.holesRemoved = holesRemoved ?? 0;
        }
        private int holesAdded, holesAddedWithNoLocation, holesGivenInvalidPropertyValues, holesModified, holesRemoved;
        /// <summary>
        /// Each setter clamps the value at zero from below, so assigning -3 stores 0 and a count
        /// can never be negative through these properties.
        /// </summary>
        public int HolesAdded { get { return holesAdded; } set { holesAdded = Math.Max(0, value); } }
        public int HolesAddedWithNoLocation { get { return holesAddedWithNoLocation; } set { holesAddedWithNoLocation = Math.Max(0, value); } }
        public int HolesGivenInvalidPropertyValues { get { return holesGivenInvalidPropertyValues; } set { holesGivenInvalidPropertyValues = Math.Max(0, value); } }
        public int HolesModified { get { return holesModified; } set { holesModified = Math.Max(0, value); } }
        public int HolesRemoved { get { return holesRemoved; } set { holesRemoved = Math.Max(0, value); } }

    }
}
