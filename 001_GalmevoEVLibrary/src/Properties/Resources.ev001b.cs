// Piece of ev001c's Properties/Resources (the cursors of this part) that ev001b's files need before
// that class lands; drop this file once it has. The cursors are blank 32x32 placeholders.
namespace Galmevo.EVLibrary.Properties
{
    internal partial class Resources
    {
        static byte[] BlankCursor()
        {
            var data = new System.IO.MemoryStream();
            var w = new System.IO.BinaryWriter(data);
            w.Write((short)0); w.Write((short)2); w.Write((short)1);                 // cursor file, one image
            w.Write((byte)32); w.Write((byte)32); w.Write((byte)2); w.Write((byte)0); // 32x32, 2 colours
            w.Write((short)16); w.Write((short)16);                                 // hot spot
            w.Write(40 + 8 + 128 + 128); w.Write(22);                               // image size and offset
            w.Write(40); w.Write(32); w.Write(64); w.Write((short)1); w.Write((short)1);
            w.Write(0); w.Write(0); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
            w.Write(0); w.Write(0xFFFFFF);                                          // palette
            w.Write(new byte[128]);                                                 // colour bits
            for (int i = 0; i < 128; i++) w.Write((byte)0xFF);                      // mask: all clear
            return data.ToArray();
        }

        internal static byte[] Pan => BlankCursor();
        internal static byte[] Rotate => BlankCursor();
        internal static byte[] PointTool => BlankCursor();
        internal static byte[] LineTool => BlankCursor();
        internal static byte[] TextTool => BlankCursor();
        internal static byte[] ImageTool => BlankCursor();
        internal static byte[] Zoom => BlankCursor();
        internal static byte[] MeasureTool => BlankCursor();
    }
}
