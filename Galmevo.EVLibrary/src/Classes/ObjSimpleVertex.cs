using System.Runtime.InteropServices;
using OpenTK;

namespace Galmevo.EVLibrary.Classes
{
    /// <summary>
    /// Returns the height z at the point (x, y).
    /// </summary>
    public delegate double GetZ(double x, double y);

    /// <summary>
    /// Sequential layout keeps Normal before Vertex. That gives 24 bytes per vertex: two Vector3 of
    /// 12 bytes each, interleaved.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ObjSimpleVertex
    {
        public Vector3 Normal;
        public Vector3 Vertex;
    }

    /// <summary>
    /// Four ints in sequence, 16 bytes per quad. The order of Index0 to Index3 is the order the
    /// quad is built from.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    /// <summary>
    /// The four vertex indices that form a basic OpenGl quad.
    /// </summary>
    public struct ObjQuad
    {
        public int Index0;
        public int Index1;
        public int Index2;
        public int Index3;
    }
}
