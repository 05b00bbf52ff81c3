/*
 * Message naming holes to select by ID, with the ID list normalised once in the constructor.
 */
using Calnoza.WinForms;
using Galmevo.CommonDesign;
using System.Collections.Generic;
using System.Linq;

namespace Galmevo.SPUground.Classes
{
    public class NotificationSelectHoles : NotificationMessage
    {
        public List<string> HoleIDs { get; }

        public NotificationSelectHoles(params string[] holeIDs) : this((IEnumerable<string>)holeIDs) { }
        /// <summary>
        /// IDs are trimmed, blank or null ones are dropped, and case-insensitive duplicates are
        /// removed keeping the first. For example, " A1", "a1", "", "B2" give A1, B2, and a null
        /// sequence gives an empty list.
        /// </summary>
        public NotificationSelectHoles(IEnumerable<string> holeIDs) => HoleIDs = holeIDs?.Select(x => x?.Trim()).Where(x => !string.IsNullOrEmpty(x)).Distinct(System.StringComparer.OrdinalIgnoreCase).ToList() ?? new List<string>();
        public NotificationSelectHoles(params BaseHole[] holes) : this(holes?.Select(x => x.FullHoleID)) { }

    }
}
