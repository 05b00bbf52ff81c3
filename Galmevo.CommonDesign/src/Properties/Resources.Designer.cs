namespace Galmevo.CommonDesign.Properties {
    /// <summary>
    ///   A strongly-typed resource class for the images and cursors of the loading screens
    ///   (Resources.resx: blank placeholders).
    /// </summary>
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("Galmevo.CommonDesign.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap OR2746_icons_Copy => (global::System.Drawing.Bitmap)ResourceManager.GetObject("OR2746_icons_Copy");

        internal static global::System.Drawing.Bitmap OR3471_Icons_Horizontal_Elevation => (global::System.Drawing.Bitmap)ResourceManager.GetObject("OR3471_Icons_Horizontal_Elevation");

        internal static global::System.Drawing.Bitmap OR3471_Icons_Location_Bottom => (global::System.Drawing.Bitmap)ResourceManager.GetObject("OR3471_Icons_Location_Bottom");

        internal static global::System.Drawing.Bitmap OR3471_Icons_Location_FromToe => (global::System.Drawing.Bitmap)ResourceManager.GetObject("OR3471_Icons_Location_FromToe");

        internal static global::System.Drawing.Bitmap OR3471_Icons_Location_Middle => (global::System.Drawing.Bitmap)ResourceManager.GetObject("OR3471_Icons_Location_Middle");

        internal static global::System.Drawing.Bitmap OR3471_Icons_Location_Percent => (global::System.Drawing.Bitmap)ResourceManager.GetObject("OR3471_Icons_Location_Percent");

        internal static global::System.Drawing.Bitmap OR3471_Icons_Location_Specified_Depth => (global::System.Drawing.Bitmap)ResourceManager.GetObject("OR3471_Icons_Location_Specified_Depth");

        internal static global::System.Drawing.Bitmap OR3471_Icons_Location_Top => (global::System.Drawing.Bitmap)ResourceManager.GetObject("OR3471_Icons_Location_Top");

        internal static global::System.Drawing.Bitmap OR3471_Icons_Variable_Length => (global::System.Drawing.Bitmap)ResourceManager.GetObject("OR3471_Icons_Variable_Length");

        internal static global::System.Drawing.Bitmap OR3493_Icons_Empty_Hole => (global::System.Drawing.Bitmap)ResourceManager.GetObject("OR3493_Icons_Empty_Hole");

        internal static global::System.Drawing.Bitmap OR3493_Icons_Zoom_Down => (global::System.Drawing.Bitmap)ResourceManager.GetObject("OR3493_Icons_Zoom_Down");

        internal static global::System.Drawing.Bitmap OR3493_Icons_Zoom_Up => (global::System.Drawing.Bitmap)ResourceManager.GetObject("OR3493_Icons_Zoom_Up");

        internal static byte[] LoadEditDeleteEx => (byte[])ResourceManager.GetObject("LoadEditDeleteEx");

        internal static byte[] LoadEditDeletePt => (byte[])ResourceManager.GetObject("LoadEditDeletePt");

        internal static byte[] LoadEditInsEx => (byte[])ResourceManager.GetObject("LoadEditInsEx");

        internal static byte[] LoadEditInsPt => (byte[])ResourceManager.GetObject("LoadEditInsPt");

        internal static byte[] LoadEditPtMove => (byte[])ResourceManager.GetObject("LoadEditPtMove");
    }
}
