/*
 * Supplies grid list text defaults from a new GridListAppearance. Font names, size, style and the
 * default text colour come from the item font and item text colour. Line spacing and margins come
 * from BlockStyles.DefaultBase, and the rest are fixed values: left alignment, blue links, no caps
 * or shadow, and no default style or theme factory. Changed has empty accessors, so subscribers
 * are never notified.
 */
using System;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;

namespace Zaldaren.Windows.Forms;

public sealed class DefaultGridListTextBaseFormat : ITextBaseFormat
{
    private readonly GridListAppearance appearance;

    public DefaultGridListTextBaseFormat()
    {
        appearance = new GridListAppearance();
    }

    /// <summary>
    /// The default, major and minor font names all return the same item font name.
    /// </summary>
    string ITextBaseFormat.DefaultFontName => appearance.ItemFont.Name;
    public ITextStyleRef? DefaultTextStyle => null;

    public IThemeTextStyleFactory? ThemeTextStyleFactory => null;

    string ITextBaseFormat.MajorFontName => appearance.ItemFont.Name;
    string ITextBaseFormat.MinorFontName => appearance.ItemFont.Name;
    float ITextBaseFormat.DefaultFontSize => appearance.ItemFont.SizeInPoints;
    TextColor ITextBaseFormat.DefaultForeColor => appearance.ItemText;

    Color ITextBaseFormat.GetColor(TextColor textColor)
    {
        // Theme colours are not resolved: any colour with a theme type becomes the item text
        // colour, and only plain colours pass through unchanged.
        return textColor.ThemeColorType == ThemeColorType.None ? textColor.Color : appearance.ItemText;
    }

    Color ITextBaseFormat.DefaultLinkColor => Color.Blue;
    FontStyle ITextBaseFormat.DefaultFontStyle => appearance.ItemFont.Style;
    bool ITextBaseFormat.DefaultSmallCaps => false;
    bool ITextBaseFormat.DefaultAllCaps => false;
    TextAlign ITextBaseFormat.DefaultTextAlign => TextAlign.Left;
    bool ITextBaseFormat.DefaultTextShadow => false;
    event EventHandler ITextBaseFormat.Changed { add { } remove { } }
    float ITextBaseFormat.DefaultLineSpacing => BlockStyles.DefaultBase.LineSpacing.Value;
    LineSpacingRule ITextBaseFormat.DefaultLineSpacingRule => BlockStyles.DefaultBase.LineSpacingRule.Value;
    float ITextBaseFormat.DefaultFirstLineMargin => BlockStyles.DefaultBase.FirstLineMargin.Value;
    float ITextBaseFormat.DefaultLeadingMargin => BlockStyles.DefaultBase.LeadingMargin.Value;
    float ITextBaseFormat.DefaultSpacingBefore => BlockStyles.DefaultBase.SpacingBefore.Value;
    float ITextBaseFormat.DefaultSpacingAfter => BlockStyles.DefaultBase.SpacingAfter.Value;
}
