using System.Collections.Generic;
using OpenTK;

namespace Galmevo.EVLibrary
{
    // Piece of ev001c's OpenGLPolygonTessellatorLibTess (polygon fill triangulation) that ev001b's
    // files need before that class lands; drop this file once it has. It triangulates nothing, so
    // callers draw the outline.
    public partial class OpenGLPolygonTessellatorLibTess
    {
        public Vector3[] Vertices { get; private set; }
        public List<int> Indices { get; private set; }

        public bool Triangulate(Vector3[] contour)
        {
            return false;
        }
    }
}
