/*
 * Entry points that turn content into formatted output. ContentToFormattedText picks a Flash HTML
 * or HTML5 converter by textConvertType and returns its text. ContentToFormattedJObject returns
 * the JSON object built by JsonConverter.
 */
using System;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Text
{
	public class TextConverter
	{
		public static string ContentToFormattedText(IContent content, IBlockStyle baseStyle, IFontCache fontCache, IColorFactory colorFactory, int width, TextConvertType textConvertType, ITextStyleFactory textStyleFactory, IScriptAnalysis scriptAnalysis = null, bool insertSpaceIntoEmptyParagraphs = false)
		{
			IVariableTextConverter variableTextConverter;
			switch (textConvertType)
			{
				case TextConvertType.Flash:
					variableTextConverter = new FlashHtmlConverter(content, baseStyle, fontCache, colorFactory, width);
					break;
				case TextConvertType.Html5:
					// Only the HTML5 converter receives insertSpaceIntoEmptyParagraphs.
					variableTextConverter = new Html5Converter(content, baseStyle, fontCache, colorFactory, width, insertSpaceIntoEmptyParagraphs);
					break;
				default:
					// Any other convert type throws instead of producing output.
					throw new ArgumentOutOfRangeException("textConvertType");
			}
			// The text is read into a local before Clear runs, so the returned string is taken
			// from the converter first.
			string convertedText = variableTextConverter.ConvertedText;
			variableTextConverter.Clear();
			return convertedText;
		}

		public static JObject ContentToFormattedJObject(IContent content, IBlockStyle baseStyle, IFontCache fontCache, IColorFactory colorFactory, ITextStyleFactory textStyleFactory, IScriptAnalysis scriptAnalysis)
		{
			JsonConverter jsonConverter = new JsonConverter(content, baseStyle, fontCache, colorFactory, scriptAnalysis, textStyleFactory);
			return jsonConverter.ConvertedJObject;
		}
	}
}
