namespace Galmevo.EVLibrary
{
    /// <summary>
    /// This class contains the definition of the data structures that will be used in maintaining
    /// and drawing the Delaunay Triangulation.  It is assumed that all colours in the objects
    /// defined in this file are already in a form accessible to the OpenGl interface.
    /// That is It is not expected that any class internal operations or transformations of
    /// colour are required for DT drawing. If this result is not achievable the information
    /// contained in the definition of the data structures may be changed
    /// </summary>
    public static class SPDelaunayTypes
    {
        /// <summary>
        /// These constants are private. Modes 0 to 12 are consecutive, while ElevationMode and
        /// TimeMode form a separate 0 and 1 range that overlaps BasicMode and VisMode. Do not
        /// compare values across the two groups.
        /// </summary>
        private const int BasicMode = 0;
        private const int VisMode = 1;
        private const int OvrSeqMode = 2;
        private const int OvrCrdMode = 3;
        private const int TimeDisMode = 4;
        private const int TimeExpMode = 5;
        private const int DegCntMode = 6;
        private const int DegFMMode = 7;
        private const int ReliefMode = 8;
        private const int BoundaryMode = 9;
        private const int EditMode = 10;
        private const int BlastHoleMode = 11;
        private const int SingleCntMode = 12;

        private const int ElevationMode = 0;
        private const int TimeMode = 1;

        private const int VisibleStatus = 1;

        private const int NilDel = 0;

        /// <summary>
        /// The Pre values run 1 to 3 and the Post values 4 to 6, both in face, intermediate, floor
        /// order. Each Post value is therefore its Pre value plus 3; for example PreFloor 3 becomes
        /// PostFloor 6.
        /// </summary>
        private const int PreFace = 1;
        private const int PreIntermediate = 2;
        private const int PreFloor = 3;

        private const int PostFace = 4;
        private const int PostIntermediate = 5;
        private const int PostFloor = 6;

        /// <summary>
        /// Named true and false values for arguments that decide whether a grip is created.
        /// </summary>
        public const bool CreateGrip = true;
        public const bool DontCreateGrip = false;
    }

    public enum ToolMode
    {
        Action,
        View,
        Design,
        State,
        SelectionTool,
        Click,
        Blast,
        ViewManipulationTool,
        WorkMode
    }

    public enum ViewAlignmentType
    {
        Skewed,
        XAxis,
        YAxis,
        ZAxis,
        None
    }

    /// <summary>
    /// These values are held together in a Set, so they combine rather than exclude one another.
    /// </summary>
    public enum ViewObjectMode
    {
        Full,
        Selection,
        Overview,
        TieUp,
        IgnoreClip,
        Thumbnail,
        Printing,
        SPNonDefaultLayers,
        Active,
        Advanced,
        Comms,
        Export,
        Move,
        Normal,
        PrintPreview,
        RenderBlackAndWhite,
        StaticDisplay
    }

    /// <summary>
    /// This enumerated data type is required throughout the Edit View, Data View, Grid Class
    /// and the delaunay derived classes.
    /// This is the way that the system is being told to manage the zooming of the view.
    /// </summary>
    public enum ZoomMode
    {
        /// <summary>
        /// Full refits all the data to the window.
        /// </summary>
        Full,   // In Full mode the view is repositioned to fit all of the data within the window
        None,   // When a None operation occurs the position of the eye and the distance from the eye
        //      // to the target are maintained throughout the evolution of the data
        FixedCentre, // The centre does not use the grid to control the view, it is a fixed point in the DTView
        /// <summary>
        /// RestrictedRotate zooms like Full but blocks rotation about the X and Y axes.
        /// </summary>
        RestrictedRotate,  // zooms fully but restricts rotation about X and Y axis
        Zoom,
        Range,
        Roaming
    }

    /// <summary>
    /// This is the delegate called when the viewport associated with a tool
    /// changes.  Give the tool a chance to update itself if necessary
    /// </summary>
    public delegate void ViewportChangedDelegate(EVOpenGLControl glControl);
}
