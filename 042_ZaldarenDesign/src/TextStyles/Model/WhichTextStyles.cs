using System.Collections.Generic;
using Zaldaren.Enums;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Design.TextStyles.Model;

/// <summary>
/// The style levels that count as proper text styles in each template mode.
/// </summary>
public static class WhichTextStyles
{
    private static readonly TextStyleLevel[] StandardLevels =
    {
        TextStyleLevel.P, TextStyleLevel.H1, TextStyleLevel.H2, TextStyleLevel.H3, TextStyleLevel.H4, TextStyleLevel.A, TextStyleLevel.Blockquote
    };

    /// <summary>
    /// A legacy theme has no headings of its own, only body text and hyperlinks.
    /// </summary>
    private static readonly TextStyleLevel[] LegacyLevels =
    {
        TextStyleLevel.P, TextStyleLevel.A
    };

    public static IReadOnlyCollection<TextStyleLevel> TextStyleLevelsForTemplateMode(TemplateMode templateMode) =>
        templateMode == TemplateMode.Standard ? StandardLevels : LegacyLevels;

    /// <summary>
    /// A theme that defines heading styles is an accessible (standard) theme.
    /// </summary>
    public static bool HasAccessibleTextStyles(IEnumerable<ITextStyle> textStyles)
    {
        if (textStyles == null)
            return false;

        foreach (var textStyle in textStyles)
        {
            if (textStyle.Level is TextStyleLevel.H1 or TextStyleLevel.H2 or TextStyleLevel.H3 or TextStyleLevel.H4)
                return true;
        }

        return false;
    }
}
