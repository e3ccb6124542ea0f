/*
 * Fixed base text formatting for the designer: every font name is Fonts.DefaultFont at 8 points,
 * with black text, blue links, regular style, left alignment, and no caps or shadow.
 */
using System.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Text;

namespace Zaldaren.Design;

internal class DefaultTextBaseFormat : Zaldaren.Text.Forms.DefaultTextBaseFormat
{
    public override string DefaultFontName => Fonts.DefaultFont;

    public override string MajorFontName => Fonts.DefaultFont;

    public override string MinorFontName => Fonts.DefaultFont;

    public override float DefaultFontSize => 8;

    public override Zaldaren.Model.Text.TextColor DefaultForeColor => (Zaldaren.Model.Text.TextColor)Color.Black;

    public override Color DefaultLinkColor => Color.Blue;

    public override FontStyle DefaultFontStyle => FontStyle.Regular;

    public override bool DefaultSmallCaps => false;

    public override bool DefaultAllCaps => false;

    public override TextAlign DefaultTextAlign => TextAlign.Left;

    public override bool DefaultTextShadow => false;

    /// <summary>
    /// Paragraph spacing values come from BlockStyles.DefaultBase and are read again on each access
    /// rather than stored here. They therefore track that style's current values.
    /// </summary>
    public override float DefaultLineSpacing => BlockStyles.DefaultBase.LineSpacing.Value;
    
    public override LineSpacingRule DefaultLineSpacingRule => BlockStyles.DefaultBase.LineSpacingRule.Value;

    public override float DefaultFirstLineMargin => BlockStyles.DefaultBase.FirstLineMargin.Value;

    public override float DefaultLeadingMargin => BlockStyles.DefaultBase.LeadingMargin.Value;

    public override float DefaultSpacingBefore => BlockStyles.DefaultBase.SpacingBefore.Value;

    public override float DefaultSpacingAfter => BlockStyles.DefaultBase.SpacingAfter.Value;
}
