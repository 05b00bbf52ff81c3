using System.Runtime.InteropServices;
using OpenTK;

namespace Galmevo.EVLibrary
{
    /// <summary>A mesh vertex laid out as OpenGL's T2F_N3F_V3F interleaved array expects.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ObjVertex
    {
        public Vector2 TexCoord;
        public Vector3 Normal;
        public Vector3 Vertex;
    }

    /// <summary>The three vertex indices of a mesh triangle, as an element array holds them.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ObjTriangle
    {
        public int Vertex0, Vertex1, Vertex2;

        public ObjTriangle(int v0, int v1, int v2)
        {
            Vertex0 = v0;
            Vertex1 = v1;
            Vertex2 = v2;
        }
    }
}
