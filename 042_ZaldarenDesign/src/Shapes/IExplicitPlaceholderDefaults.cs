/*
 * Explicit text-formatting defaults for a placeholder, from text style and font through colour,
 * alignment, direction and shadow. Every value-type property is nullable, so any of them can be
 * left unset.
 */
using Zaldaren.Enums;
using Zaldaren.Model;
using System.Drawing;

namespace Zaldaren.Design.Shapes
{
    public interface IExplicitPlaceholderDefaults
    {
        #region Properties

        ITextStyleRef DefaultTextStyle { get; }
        string DefaultFontName { get; }
        float? DefaultFontSize { get; }
        FontStyle? DefaultFontStyle { get; }
        CapitalizationType? DefaultCapitalizationType { get; }
        ThemeColor? DefaultForeColor { get; }
        VerticalAlign? DefaultVerticalAlign { get; }
        HorizontalAlign? DefaultHorizontalAlign { get; }
        TextDirection? DefaultTextDirection { get; }
        bool? DefaultTextShadow { get; }

        /// <summary>
        /// Paragraph spacing and margin defaults, kept separate from the character formatting
        /// above.
        /// </summary>
        float? DefaultLineSpacing { get; }
        LineSpacingRule? DefaultLineSpacingRule { get; }
        float? DefaultFirstLineMargin { get; }
        float? DefaultLeadingMargin { get; }
        float? DefaultSpacingBefore { get; }
        float? DefaultSpacingAfter { get; }

        #endregion
    }
}
