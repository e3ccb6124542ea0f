using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;

namespace Zaldaren.Wpf.Controls.MarkdownViewer
{
	/// <summary>
	/// Central place to convert raw markdown snippets into structures understood by our custom element handlers.
	/// Provides semantic methods for parsing custom-element data (tag-name, attributes, content) from markdown text.
	/// </summary>
	public static class MarkdownCustomElementParser
	{
		/// <summary>
		/// Static fields initialise in textual order, but the group names and pattern used here are
		/// constants, so they are inlined and the regex builds correctly even though it is declared
		/// above them.
		/// </summary>
		private static readonly Regex AttributeRegex = new Regex(
			"(?<" + AttributeKeyGroup + ">" + AttributeNamePattern + ")" + @"\s*=\s*""(?<" + AttributeValueGroup + @">[^""]*)""",
			RegexOptions.Compiled);
		internal const string TagNameGroup = "name";
		internal const string ContentGroup = "content";
		internal const string AttributesGroup = "attrs";
		internal const string AttributeKeyGroup = "key";
		internal const string AttributeValueGroup = "value";
		internal const string SelfClosingGroup = "self";
		internal const string AttributeNamePattern = @"[A-Za-z_][A-Za-z0-9_\-]*";
		internal const string AttributeAssignmentPattern = AttributeNamePattern + @"\s*=\s*""[^""]*""";
		internal const string AttributesCaptureGroup = "(?<attrs>(?:" + @"\s+" + AttributeAssignmentPattern + @")*)";
		/// <summary>
		/// Keys compare case-insensitively; a repeated key keeps the last value. Null or empty
		/// input yields an empty dictionary, never null.
		/// </summary>
		public static Dictionary<string, string> ParseAttributes(string attributesText)
		{
			var result = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
			if (string.IsNullOrEmpty(attributesText))
			{
				return result;
			}

			var matches = AttributeRegex.Matches(attributesText);
			foreach (Match match in matches)
			{
				var key = match.Groups[AttributeKeyGroup].Value;
				// Values are HTML-decoded before nested tags are stripped, so encoded tags like
				// "&lt;b&gt;x&lt;/b&gt;" are stripped as well.
				var rawValue = WebUtility.HtmlDecode(match.Groups[AttributeValueGroup].Value);
				var cleanValue = StripNestedTags(rawValue);
				result[key] = cleanValue;
			}

			return result;
		}

		/// <summary>
		/// Removes any inline custom element tags from an attribute value so the underlying content is exposed.
		/// </summary>
		private static string StripNestedTags(string attributeValue)
		{
			// Self-closing elements have no content group and disappear entirely; paired elements
			// are replaced by their trimmed inner text.
			return MarkdownInlineElementPatterns.InlineElementRegex.Replace(
				attributeValue,
				match => match.Groups[ContentGroup].Success ? match.Groups[ContentGroup].Value.Trim() : string.Empty);
		}

		/// <summary>
		/// Matches when *entire* text block is a custom element, e.g. `&lt;foo&gt; ... text ... &lt;/foo&gt;` or `&lt;bar .../&gt;`.
		/// The snippet is expected to be provided without surrounding whitespace issues such as blank lines or newline characters, 
		/// attribute parsing wouldn't work as we rely on a single string pattern to fit to.
		/// </summary>
		public static bool TryMatchWholeText(string text, out string tagName, out Dictionary<string, string> attributes, out string content)
		{
			tagName = null;
			attributes = null;
			content = null;
			if (string.IsNullOrWhiteSpace(text))
			{
				return false;
			}
			// The match must span the whole trimmed text, so leading or trailing prose makes the
			// call fail rather than partially match.
			var trimmed = text.Trim();
			var match = MarkdownInlineElementPatterns.InlineElementRegex.Match(trimmed);
			if (!match.Success || match.Index != 0 || match.Length != trimmed.Length)
			{
				return false;
			}
			tagName = match.Groups[TagNameGroup].Value;
			// Self-closing tags report empty content, not null.
			content = match.Groups[ContentGroup].Success ? match.Groups[ContentGroup].Value : string.Empty;
			attributes = ParseAttributes(match.Groups[AttributesGroup].Value);
			return true;
		}

		/// <summary>
		/// Finds all custom elements of `tagName` within `text`.
		/// </summary>
		public static IEnumerable<MarkdownBlockElementMatch> MatchAll(string text, string tagName)
		{
			if (string.IsNullOrEmpty(text))
			{
				yield break;
			}

			if (string.IsNullOrWhiteSpace(tagName))
			{
				yield break;
			}

			var matches = MarkdownInlineElementPatterns.InlineElementRegex.Matches(text);
			foreach (Match match in matches)
			{
				// The regex matches every element; only those whose name equals tagName, ignoring
				// case, are yielded.
				if (!string.Equals(
					match.Groups[TagNameGroup].Value,
					tagName,
					System.StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				yield return new MarkdownBlockElementMatch(
					match.Groups[TagNameGroup].Value,
					ParseAttributes(match.Groups[AttributesGroup].Value),
					match.Groups[ContentGroup].Success ? match.Groups[ContentGroup].Value : string.Empty
				);
			}
		}
	}
}
