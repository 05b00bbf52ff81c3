// Piece of ev001c's Properties/strResources (the strings of this part) that ev001b's files need
// before that class lands; drop this file once it has.
namespace Galmevo.EVLibrary.Properties
{
    public partial class strResources
    {
        public static string stCantUseClipboard => "The clipboard cannot be used at the moment.";
        public static string stClipboardError => "Clipboard error";
        public static string stCutSelection => "Cut selection";
        public static string stDeleteSelection => "Delete selection";
        public static string stEditSelected => "Edit selected";
        public static string stEditSelectedGroup => "Edit selected group";
        public static string stGroup => "Group";
        public static string stNoDataToDisplay => "No data to display";
        public static string stPasteSelection => "Paste selection";
        public static string stPrintArea => "Print area";
        public static string stSurveyGroupName => "Survey";
        public static string stSurveyLayerName => "Survey";
        public static string stUnGroup => "Ungroup";
    }
}
