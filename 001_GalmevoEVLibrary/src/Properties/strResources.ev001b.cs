// Piece of ev001c's Properties/strResources (the strings of this part) that ev001b's files need
// before that class lands; drop this file once it has.
namespace Galmevo.EVLibrary.Properties
{
    public partial class strResources
    {
        public static string stAddArrow => "Add arrow";
        public static string stAddCircle => "Add circle";
        public static string stAddImageUndo => "Add image";
        public static string stAddPoint => "Add point";
        public static string stAddPolyObject => "Add poly object";
        public static string stAddSimpleLine => "Add simple line";
        public static string stAddText => "Add text";
        public static string stArrowTool => "Arrow";
        public static string stArrowToolHint => "Arrow tool";
        public static string stCancelEntry => "Cancel entry";
        public static string stCantUseClipboard => "The clipboard cannot be used at the moment.";
        public static string stCircleTool => "Circle";
        public static string stCircleToolHint => "Circle tool";
        public static string stClipboardError => "Clipboard error";
        public static string stCloseMenu => "Close menu";
        public static string stCloseTool => "Close";
        public static string stCoordsBox => "Enter coordinates...";
        public static string stCutSelection => "Cut selection";
        public static string stDeleteSelection => "Delete selection";
        public static string stEVAxesTool => "Axes";
        public static string stEVAxesToolHint => "Axes tool";
        public static string stEVUndoZoomTool => "Undo Zoom";
        public static string stEVUndoZoomToolHint => "Undo zoom tool";
        public static string stEVZoomAllTool => "Zoom All";
        public static string stEVZoomAllToolHint => "Zoom all tool";
        public static string stEVZoomInTool => "Zoom In";
        public static string stEVZoomInToolHint => "Zoom in tool";
        public static string stEVZoomOutTool => "Zoom Out";
        public static string stEVZoomOutToolHint => "Zoom out tool";
        public static string stEVZoomTool => "Zoom Window";
        public static string stEVZoomToolHint => "Zoom tool";
        public static string stEditSelected => "Edit selected";
        public static string stEditSelectedGroup => "Edit selected group";
        public static string stEndArrowTool => "Click to place the arrow head";
        public static string stEndCircleTool => "Radius {0}: click to finish the circle";
        public static string stEndPolyTool => "Click to add a point, double-click or right-click to finish";
        public static string stFinishEntry => "Finish entry";
        public static string stGroup => "Group";
        public static string stImageFiles => "Image files";
        public static string stImageTool => "Image";
        public static string stImageToolHint => "Image tool";
        public static string stJoinPossible => "Release to join the lines";
        public static string stJoinPossibleGrip => "Release to join to the grip";
        public static string stNoDataToDisplay => "No data to display";
        public static string stPasteSelection => "Paste selection";
        public static string stPointCloudTool => "Point cloud";
        public static string stPointCloudToolHint => "Point cloud tool";
        public static string stPointTool => "Point";
        public static string stPointToolHint => "Point tool";
        public static string stPolyLineTool => "Polyline";
        public static string stPolyLineToolHint => "Draw a polyline";
        public static string stPolygonTool => "Polygon";
        public static string stPolygonToolHint => "Polygon tool";
        public static string stPrintArea => "Print area";
        public static string stSimpleLineTool => "Simple line";
        public static string stSimpleLineToolHint => "Simple line tool";
        public static string stSurveyGroupName => "Survey";
        public static string stSurveyLayerName => "Survey";
        public static string stTextTool => "Text";
        public static string stTextToolHint => "Text tool";
        public static string stUnGroup => "Ungroup";
    }
}
