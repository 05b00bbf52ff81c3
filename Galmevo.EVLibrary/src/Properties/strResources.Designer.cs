// Strongly typed access to the strResources resources of this part (the .resx beside it).
namespace Galmevo.EVLibrary.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class strResources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal strResources() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("Galmevo.EVLibrary.Properties.strResources", typeof(strResources).Assembly);
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string stAddArrow => ResourceManager.GetString("stAddArrow", resourceCulture);

        public static string stAddCircle => ResourceManager.GetString("stAddCircle", resourceCulture);

        public static string stAddDimension => ResourceManager.GetString("stAddDimension", resourceCulture);

        public static string stAddImageUndo => ResourceManager.GetString("stAddImageUndo", resourceCulture);

        public static string stAddPoint => ResourceManager.GetString("stAddPoint", resourceCulture);

        public static string stAddPolyObject => ResourceManager.GetString("stAddPolyObject", resourceCulture);

        public static string stAddSimpleLine => ResourceManager.GetString("stAddSimpleLine", resourceCulture);

        public static string stAddText => ResourceManager.GetString("stAddText", resourceCulture);

        public static string stArrowTool => ResourceManager.GetString("stArrowTool", resourceCulture);

        public static string stArrowToolHint => ResourceManager.GetString("stArrowToolHint", resourceCulture);

        public static string stCancelEntry => ResourceManager.GetString("stCancelEntry", resourceCulture);

        public static string stCantUseClipboard => ResourceManager.GetString("stCantUseClipboard", resourceCulture);

        public static string stCircleTool => ResourceManager.GetString("stCircleTool", resourceCulture);

        public static string stCircleToolHint => ResourceManager.GetString("stCircleToolHint", resourceCulture);

        public static string stClipboardError => ResourceManager.GetString("stClipboardError", resourceCulture);

        public static string stCloseMenu => ResourceManager.GetString("stCloseMenu", resourceCulture);

        public static string stCloseTool => ResourceManager.GetString("stCloseTool", resourceCulture);

        public static string stCoordsBox => ResourceManager.GetString("stCoordsBox", resourceCulture);

        public static string stCopy => ResourceManager.GetString("stCopy", resourceCulture);

        public static string stCut => ResourceManager.GetString("stCut", resourceCulture);

        public static string stCutSelection => ResourceManager.GetString("stCutSelection", resourceCulture);

        public static string stDelete => ResourceManager.GetString("stDelete", resourceCulture);

        public static string stDeleteSelection => ResourceManager.GetString("stDeleteSelection", resourceCulture);

        public static string stDimensionTool => ResourceManager.GetString("stDimensionTool", resourceCulture);

        public static string stDimensionToolCaption => ResourceManager.GetString("stDimensionToolCaption", resourceCulture);

        public static string stDimensionToolHint => ResourceManager.GetString("stDimensionToolHint", resourceCulture);

        public static string stDragStart => ResourceManager.GetString("stDragStart", resourceCulture);

        public static string stEVAxesTool => ResourceManager.GetString("stEVAxesTool", resourceCulture);

        public static string stEVAxesToolHint => ResourceManager.GetString("stEVAxesToolHint", resourceCulture);

        public static string stEVUndoZoomTool => ResourceManager.GetString("stEVUndoZoomTool", resourceCulture);

        public static string stEVUndoZoomToolHint => ResourceManager.GetString("stEVUndoZoomToolHint", resourceCulture);

        public static string stEVZoomAllTool => ResourceManager.GetString("stEVZoomAllTool", resourceCulture);

        public static string stEVZoomAllToolHint => ResourceManager.GetString("stEVZoomAllToolHint", resourceCulture);

        public static string stEVPanTool => ResourceManager.GetString("stEVPanTool", resourceCulture);

        public static string stEVPanToolHint => ResourceManager.GetString("stEVPanToolHint", resourceCulture);

        public static string stEVNorthTool => ResourceManager.GetString("stEVNorthTool", resourceCulture);

        public static string stEVNorthToolHint => ResourceManager.GetString("stEVNorthToolHint", resourceCulture);

        public static string stEVRotate3DTool => ResourceManager.GetString("stEVRotate3DTool", resourceCulture);

        public static string stEVRotate3DToolHint => ResourceManager.GetString("stEVRotate3DToolHint", resourceCulture);

        public static string stEVRotateViewsTool => ResourceManager.GetString("stEVRotateViewsTool", resourceCulture);

        public static string stEVRotateViewsToolHint => ResourceManager.GetString("stEVRotateViewsToolHint", resourceCulture);

        public static string stEVZoomInTool => ResourceManager.GetString("stEVZoomInTool", resourceCulture);

        public static string stEVZoomInToolHint => ResourceManager.GetString("stEVZoomInToolHint", resourceCulture);

        public static string stEVZoomOutTool => ResourceManager.GetString("stEVZoomOutTool", resourceCulture);

        public static string stEVZoomOutToolHint => ResourceManager.GetString("stEVZoomOutToolHint", resourceCulture);

        public static string stEVZoomTool => ResourceManager.GetString("stEVZoomTool", resourceCulture);

        public static string stEVZoomToolHint => ResourceManager.GetString("stEVZoomToolHint", resourceCulture);

        public static string stEdit => ResourceManager.GetString("stEdit", resourceCulture);

        public static string stEditSelected => ResourceManager.GetString("stEditSelected", resourceCulture);

        public static string stEditSelectedGroup => ResourceManager.GetString("stEditSelectedGroup", resourceCulture);

        public static string stEndArrowTool => ResourceManager.GetString("stEndArrowTool", resourceCulture);

        public static string stEndCircleTool => ResourceManager.GetString("stEndCircleTool", resourceCulture);

        public static string stEndDimensionTool => ResourceManager.GetString("stEndDimensionTool", resourceCulture);

        public static string stEndPolyTool => ResourceManager.GetString("stEndPolyTool", resourceCulture);

        public static string stFinishEntry => ResourceManager.GetString("stFinishEntry", resourceCulture);

        public static string stGroup => ResourceManager.GetString("stGroup", resourceCulture);

        public static string stGroupSelected => ResourceManager.GetString("stGroupSelected", resourceCulture);

        public static string stHideLayers => ResourceManager.GetString("stHideLayers", resourceCulture);

        public static string stImageFiles => ResourceManager.GetString("stImageFiles", resourceCulture);

        public static string stImageTool => ResourceManager.GetString("stImageTool", resourceCulture);

        public static string stImageToolHint => ResourceManager.GetString("stImageToolHint", resourceCulture);

        public static string stJoinPossible => ResourceManager.GetString("stJoinPossible", resourceCulture);

        public static string stJoinPossibleGrip => ResourceManager.GetString("stJoinPossibleGrip", resourceCulture);

        public static string stLockLayers => ResourceManager.GetString("stLockLayers", resourceCulture);

        public static string stMeasurementTool => ResourceManager.GetString("stMeasurementTool", resourceCulture);

        public static string stMeasurementToolCaption => ResourceManager.GetString("stMeasurementToolCaption", resourceCulture);

        public static string stMeasurementToolHint => ResourceManager.GetString("stMeasurementToolHint", resourceCulture);

        public static string stMove => ResourceManager.GetString("stMove", resourceCulture);

        public static string stNoDataToDisplay => ResourceManager.GetString("stNoDataToDisplay", resourceCulture);

        public static string stNoObjectsSelected => ResourceManager.GetString("stNoObjectsSelected", resourceCulture);

        public static string stObjectDeselected => ResourceManager.GetString("stObjectDeselected", resourceCulture);

        public static string stObjectSelected => ResourceManager.GetString("stObjectSelected", resourceCulture);

        public static string stPaste => ResourceManager.GetString("stPaste", resourceCulture);

        public static string stPasteSelection => ResourceManager.GetString("stPasteSelection", resourceCulture);

        public static string stPointCloudTool => ResourceManager.GetString("stPointCloudTool", resourceCulture);

        public static string stPointCloudToolHint => ResourceManager.GetString("stPointCloudToolHint", resourceCulture);

        public static string stPointTool => ResourceManager.GetString("stPointTool", resourceCulture);

        public static string stPointToolHint => ResourceManager.GetString("stPointToolHint", resourceCulture);

        public static string stPolyLineTool => ResourceManager.GetString("stPolyLineTool", resourceCulture);

        public static string stPolyLineToolHint => ResourceManager.GetString("stPolyLineToolHint", resourceCulture);

        public static string stPolyStart => ResourceManager.GetString("stPolyStart", resourceCulture);

        public static string stPolygonTool => ResourceManager.GetString("stPolygonTool", resourceCulture);

        public static string stPolygonToolHint => ResourceManager.GetString("stPolygonToolHint", resourceCulture);

        public static string stPopupAddPoint => ResourceManager.GetString("stPopupAddPoint", resourceCulture);

        public static string stPrintArea => ResourceManager.GetString("stPrintArea", resourceCulture);

        public static string stReverseDraw => ResourceManager.GetString("stReverseDraw", resourceCulture);

        public static string stSelectAll => ResourceManager.GetString("stSelectAll", resourceCulture);

        public static string stSelectExact => ResourceManager.GetString("stSelectExact", resourceCulture);

        public static string stSelectInvert => ResourceManager.GetString("stSelectInvert", resourceCulture);

        public static string stSelectLike => ResourceManager.GetString("stSelectLike", resourceCulture);

        public static string stSelectNone => ResourceManager.GetString("stSelectNone", resourceCulture);

        public static string stSelectTool => ResourceManager.GetString("stSelectTool", resourceCulture);

        public static string stSelectToolHint => ResourceManager.GetString("stSelectToolHint", resourceCulture);

        public static string stSelectionClear => ResourceManager.GetString("stSelectionClear", resourceCulture);

        public static string stSimpleLineTool => ResourceManager.GetString("stSimpleLineTool", resourceCulture);

        public static string stSimpleLineToolHint => ResourceManager.GetString("stSimpleLineToolHint", resourceCulture);

        public static string stStretch => ResourceManager.GetString("stStretch", resourceCulture);

        public static string stStretchStart => ResourceManager.GetString("stStretchStart", resourceCulture);

        public static string stSurveyGroupName => ResourceManager.GetString("stSurveyGroupName", resourceCulture);

        public static string stSurveyLayerName => ResourceManager.GetString("stSurveyLayerName", resourceCulture);

        public static string stTextTool => ResourceManager.GetString("stTextTool", resourceCulture);

        public static string stTextToolHint => ResourceManager.GetString("stTextToolHint", resourceCulture);

        public static string stUnGroup => ResourceManager.GetString("stUnGroup", resourceCulture);

        public static string stUnlockLayers => ResourceManager.GetString("stUnlockLayers", resourceCulture);

        public static string stViewAll => ResourceManager.GetString("stViewAll", resourceCulture);

        public static string stViewLast => ResourceManager.GetString("stViewLast", resourceCulture);
    }
}
