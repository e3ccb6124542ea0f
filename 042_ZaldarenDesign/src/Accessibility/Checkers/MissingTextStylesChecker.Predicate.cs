namespace Zaldaren.Design.Accessibility.Checkers;

using System.Collections.Generic;
using System.Linq;
using Shapes;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text.Xml;

internal sealed partial class MissingTextStylesChecker
{
    /// <summary>
    /// Whether the text box's text is styled only with text styles of the slide: every block's and
    /// every span's style reference names one of the slide's styles. A run without a style, or a
    /// text with no content, does not pass; a text with no blocks does.
    /// </summary>
    private static bool Predicate(ITextBoxBase textBox, ISlide slide)
    {
        var styleKeys = new HashSet<string>((slide.TextStyles ?? Enumerable.Empty<ITextStyle>())
            .Select(textStyle => textStyle.UniqueKey));

        var content = Serializer.LoadDocument(textBox.PlainText).Content;
        if (content is null)
        {
            return false;
        }

        return content.Blocks
            .SelectMany(block => Enumerable.Empty<ITextStyleRef>().Append(block.Style.TextStyle)
                .Concat(block.Spans.Select(span => span.Style.TextStyle)))
            .All(styleRef => styleRef?.UniqueKey is { } key && styleKeys.Contains(key));
    }
}
