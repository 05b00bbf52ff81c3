/*
 * Lists the ways a surface can be drawn, from triangles and contours to texture.
 */
namespace Galmevo.SPUground.Entities
{
    public enum SPSurfaceDisplayMode
    {
        Triangles,
        Boundary,
        Contours,
        Rendered,
        PhotoRealistic,
        Points,
        Texture
    }
}
