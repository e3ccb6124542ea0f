namespace Zaldaren.Enums;

public static class TextAlignExtensions
{
    /// <summary>
    /// The paragraph alignment as a shape's horizontal alignment; leading and trailing are taken
    /// as left and right.
    /// </summary>
    public static HorizontalAlign ToHorizontalAlign(this TextAlign textAlign)
    {
        return textAlign switch
        {
            TextAlign.Left or TextAlign.Leading => HorizontalAlign.Left,
            TextAlign.Right or TextAlign.Trailing => HorizontalAlign.Right,
            TextAlign.Center => HorizontalAlign.Center,
            TextAlign.Justify => HorizontalAlign.Justify,
            _ => HorizontalAlign.NotSet,
        };
    }
}
