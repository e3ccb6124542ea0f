/*
 * Text orientations; NotSet is -1, so Horizontal implicitly becomes zero.
 */
namespace Zaldaren.Drawing
{
    public enum TextDirection
    {
        NotSet = -1,
        Horizontal,
        Rotated90,
        Rotated270
    }
}
