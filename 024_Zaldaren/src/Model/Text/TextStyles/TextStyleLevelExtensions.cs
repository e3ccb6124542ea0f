using Zaldaren.Enums;

namespace Zaldaren.Model.Text.TextStyles;

public static class TextStyleLevelExtensions
{
    /// <summary>
    /// H1 to H4 are the heading levels; P, A and Blockquote are not.
    /// </summary>
    public static bool IsHeading(this TextStyleLevel level) =>
        level is TextStyleLevel.H1 or TextStyleLevel.H2 or TextStyleLevel.H3 or TextStyleLevel.H4;
}
