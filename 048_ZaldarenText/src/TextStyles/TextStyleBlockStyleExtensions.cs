/*
 * Converts a text style definition into the block style form the text model uses. The base span
 * style is built property by property through the private span conversion. The result also carries
 * a TextStyleRef built from the given key, so it points back to its named style.
 */
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Text.TextStyles;

public static class TextStyleBlockStyleExtensions
{
	/// <summary>
	/// uniqueKey is used only to build the TextStyleRef; this method does not check it.
	/// </summary>
	public static IBlockStyle ToIBlockStyle(this ITextStyleBlockStyle textStyleBlockStyle, string uniqueKey)
	{

		var result = new AppliedBlockStyle()
		{
			BaseSpanStyle = new SpanStyle(textStyleBlockStyle.BaseSpanStyle.ToISpanStyle()),
			TextStyle = new Xml.TextStyleRef(uniqueKey),
			FlowDirection = textStyleBlockStyle.FlowDirection,
			LeadingMargin = textStyleBlockStyle.LeadingMargin,
			TrailingMargin = textStyleBlockStyle.TrailingMargin,
			FirstLineMargin = textStyleBlockStyle.FirstLineMargin,
			Justification = textStyleBlockStyle.Justification,
			DefaultTabStop = textStyleBlockStyle.DefaultTabStop,
			CustomTabStops = textStyleBlockStyle.CustomTabStops,
			IndentLevel = textStyleBlockStyle.IndentLevel,
			LineSpacingRule = textStyleBlockStyle.LineSpacingRule,
			LineSpacing = textStyleBlockStyle.LineSpacing,
			SpacingBefore = textStyleBlockStyle.SpacingBefore,
			SpacingAfter = textStyleBlockStyle.SpacingAfter,
		};

		return result;
	}

	/// <summary>
	/// This is private, so only ToIBlockStyle calls it; each listed property is assigned straight
	/// across with no defaults or conversions.
	/// </summary>
	private static ISpanStyle ToISpanStyle(this ITextStyleSpanStyle textStyleSpanStyle)
	{
		var result = new SpanStyle()
		{
			BackgroundColor = textStyleSpanStyle.BackgroundColor,
			ForegroundColor = textStyleSpanStyle.ForegroundColor,
			UnderlineColor = textStyleSpanStyle.UnderlineColor,
			DisplayCase = textStyleSpanStyle.DisplayCase,
			Elevation = textStyleSpanStyle.Elevation,
			FontFamily = textStyleSpanStyle.FontFamily,
			FontIsBold = textStyleSpanStyle.FontIsBold,
			FontIsItalic = textStyleSpanStyle.FontIsItalic,
			FontIsUnderline = textStyleSpanStyle.FontIsUnderline,
			FontIsStrikeout = textStyleSpanStyle.FontIsStrikeout,
			FontSize = textStyleSpanStyle.FontSize,
			UnderlineStyle = textStyleSpanStyle.UnderlineStyle,
			LinkColor = textStyleSpanStyle.LinkColor,
			Spacing = textStyleSpanStyle.Spacing,
		};
		return result;
	}
}
