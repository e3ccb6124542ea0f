/*
 * Turns the default settings of a text base format into a block style whose base span style
 * carries the font and colour defaults, and wraps the same format as a colour factory.
 */
using System.Drawing;

namespace Zaldaren.Text
{
	public static class TextBaseFormatExtensions
	{
		public static IBlockStyle ToIBlockStyle(this Zaldaren.Model.Text.ITextBaseFormat textBaseFormat)
		{
			// Each font-style flag becomes an explicit true or false. The shadow flag selects
			// ShadowStyles.Default or None, and the all-caps flag selects Upper or AsIs display
			// case.
			return new AppliedBlockStyle
			{
				BaseSpanStyle = new SpanStyle
				{
					FontFamily = textBaseFormat.DefaultFontName,
					FontSize = new float?(textBaseFormat.DefaultFontSize),
					ForegroundColor = new Zaldaren.Model.Text.TextColor?(textBaseFormat.DefaultForeColor),
					LinkColor = new Zaldaren.Model.Text.TextColor?((Zaldaren.Model.Text.TextColor)textBaseFormat.DefaultLinkColor),
					FontIsBold = new bool?(textBaseFormat.DefaultFontStyle.IsBold()),
					FontIsItalic = new bool?(textBaseFormat.DefaultFontStyle.IsItalic()),
					FontIsUnderline = new bool?(textBaseFormat.DefaultFontStyle.IsUnderline()),
					FontIsStrikeout = new bool?(textBaseFormat.DefaultFontStyle.IsStrikeout()),
					Shadow = (textBaseFormat.DefaultTextShadow ? ShadowStyles.Default : ShadowStyles.None),
					DisplayCase = new Zaldaren.Enums.TextCase?(textBaseFormat.DefaultAllCaps ? Zaldaren.Enums.TextCase.Upper : Zaldaren.Enums.TextCase.AsIs)
				},
				Justification = new Zaldaren.Enums.TextAlign?(textBaseFormat.DefaultTextAlign),
				LineSpacing = new float?(textBaseFormat.DefaultLineSpacing),
				LineSpacingRule = new Zaldaren.Enums.LineSpacingRule?(textBaseFormat.DefaultLineSpacingRule),
				FirstLineMargin = new float?(textBaseFormat.DefaultFirstLineMargin),
				LeadingMargin = new float?(textBaseFormat.DefaultLeadingMargin),
				SpacingAfter = new float?(textBaseFormat.DefaultSpacingAfter)
			};
		}

		public static IColorFactory ToIColorFactory(this Zaldaren.Model.Text.ITextBaseFormat textBaseFormat)
		{
			// The factory keeps the format and asks it for each colour on request.
			return new TextBaseFormatExtensions.TextBaseFormatColorFactory(textBaseFormat);
		}

		private sealed class TextBaseFormatColorFactory : IColorFactory
		{
			public TextBaseFormatColorFactory(Zaldaren.Model.Text.ITextBaseFormat textBaseFormat)
			{
				this.textBaseFormat = textBaseFormat;
			}

			public Color GetColor(Zaldaren.Model.Text.TextColor textColor)
			{
				return this.textBaseFormat.GetColor(textColor);
			}

			public IColorFactory GetParagraphColorFactory(int paragraphIndex)
			{
				// The same factory serves every paragraph, so the paragraph index has no effect on
				// colours.
				return this;
			}

			private readonly Zaldaren.Model.Text.ITextBaseFormat textBaseFormat;
		}
	}
}
