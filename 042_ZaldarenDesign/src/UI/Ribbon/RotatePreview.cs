/*
 * Four rotate or flip choices for a preview; Right is value 0 and therefore the default.
 */
namespace Zaldaren.Design.UI.Ribbon
{
    public enum RotatePreview
    {
        Right,
        Left,
        FlipVertical,
        FlipHorizontal
    }
}
