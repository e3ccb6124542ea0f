/*
 * Horizontal and vertical alignment choices; NotSet is -1, so the real choices start at zero.
 */
namespace Zaldaren.Drawing
{
    public enum HorizontalAlign
    {
        NotSet = -1,
        Left = 0,
        Center = 1,
        Right = 2,
        Justify = 3
    }

    public enum VerticalAlign
    {
        NotSet = -1,
        Top = 0,
        Middle = 1,
        Bottom = 2
    }
}
