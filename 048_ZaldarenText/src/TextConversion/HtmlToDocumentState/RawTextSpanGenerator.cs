using Zaldaren.Collections;
using HtmlAgilityPack;
using System.Net;
using Span = Zaldaren.Text.Xml.Span;

namespace Zaldaren.Text.TextConversion.HtmlToDocumentState;
/// <summary>
/// Turns one HTML leaf node into a span with no style; styling is added by the caller.
/// </summary>
public sealed class RawTextSpanGenerator : ISpanGenerator
{
	public bool StripInvalidXmlChars {get; init; } 

	/// <summary>
	///  Converts an HTML span into an ISpan object.
	/// </summary>
	/// <param name="spanNode">An HTML span.</param>
	/// <returns>An ISpan object which represents the HTML span.</returns>
	public ISpan CreateSpan(HtmlNode spanNode)
	{
		// br is not our enemy, but we have to convert it to a simple char
		if (spanNode.Name == "br")
		{
			// The "cr" class is checked before "crlf", so a br with both classes gives "\r".
			if (spanNode.HasClass("cr")) return new Span("\r", SpanStyles.None);
			if (spanNode.HasClass("crlf")) return new Span("\r\n", SpanStyles.None);
			else return new Span("\n", SpanStyles.None);
		}

		// InnerText keeps entities, so decoding here turns "&amp;" into "&".
		var nodeContent = WebUtility.HtmlDecode(spanNode.InnerText); // replace &lt; with <
    return new Span(StripInvalidXmlChars ? XmlReaderHelper.RemoveInvalidXmlChars(nodeContent) : nodeContent, SpanStyles.None);
	}
}
