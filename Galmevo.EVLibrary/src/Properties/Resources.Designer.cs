// Strongly typed access to the Resources resources of this part (the .resx beside it).
namespace Galmevo.EVLibrary.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("Galmevo.EVLibrary.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static byte[] ImageTool => (byte[])ResourceManager.GetObject("ImageTool", resourceCulture);

        internal static byte[] LineTool => (byte[])ResourceManager.GetObject("LineTool", resourceCulture);

        internal static byte[] MeasureTool => (byte[])ResourceManager.GetObject("MeasureTool", resourceCulture);

        internal static byte[] Pan => (byte[])ResourceManager.GetObject("Pan", resourceCulture);

        internal static byte[] PointTool => (byte[])ResourceManager.GetObject("PointTool", resourceCulture);

        internal static byte[] Rotate => (byte[])ResourceManager.GetObject("Rotate", resourceCulture);

        internal static byte[] TextTool => (byte[])ResourceManager.GetObject("TextTool", resourceCulture);

        internal static byte[] Zoom => (byte[])ResourceManager.GetObject("Zoom", resourceCulture);
    }
}
