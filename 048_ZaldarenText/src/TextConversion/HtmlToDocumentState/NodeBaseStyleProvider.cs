/*
 * Maps an HTML tag name to the CSS declarations the tag implies by default, such as bold for "b"
 * and "strong". The default provider reads a fixed table built once when the type is initialized.
 * The empty provider has no entries, so it returns an empty sequence for every node. Any
 * name-keyed table can be passed to the constructor to supply other defaults.
 */
using Zaldaren.Text.Html;
using HtmlAgilityPack;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Text.TextConversion.HtmlToDocumentState;

public class NodeBaseStyleProvider : INodeBaseStyleProvider
{
	/// <summary>
	/// All six headings set font-size to "uninherit" instead of a size; each key gets its own list
	/// from a separate UseStyles call.
	/// </summary>
	private static readonly IReadOnlyDictionary<string, IEnumerable<CssStyleAttributeValue>> DefaultStyleMapping =
		new Dictionary<string, IEnumerable<CssStyleAttributeValue>>
		{
			{ "b", UseBoldStyles() },
			{ "strong", UseBoldStyles() },
			{ "i", UseItalicStyles() },
			{ "em", UseItalicStyles() },
			{ "u", UseUnderlineStyles() },
			{ "h1", UseDefaultFontSize() },
			{ "h2", UseDefaultFontSize() },
			{ "h3", UseDefaultFontSize() },
			{ "h4", UseDefaultFontSize() },
			{ "h5", UseDefaultFontSize() },
			{ "h6", UseDefaultFontSize() }
		};

	private readonly IReadOnlyDictionary<string, IEnumerable<CssStyleAttributeValue>> nodeStyleMapping;

	// We make kind of a flyweight object out of this.
	public static NodeBaseStyleProvider EmptyProvider => new(new Dictionary<string, IEnumerable<CssStyleAttributeValue>>());

	/// <summary>
	/// Each access builds a new provider, but every instance shares this one static table.
	/// </summary>
	public static NodeBaseStyleProvider DefaultProvider => new(DefaultStyleMapping);

	private static IEnumerable<CssStyleAttributeValue> UseStyles(params (string key, string value)[] styles)
	{
		// ToList materializes the pairs, so enumerating the result repeatedly yields the same
		// CssStyleAttributeValue instances.
		return styles.Select(s => new CssStyleAttributeValue(s.key, s.value)).ToList();
	}

	private static IEnumerable<CssStyleAttributeValue> UseDefaultFontSize()
	{
		return UseStyles(("font-size", "uninherit"));
	}

	private static IEnumerable<CssStyleAttributeValue> UseItalicStyles()
	{
		return UseStyles(("font-style", "italic"));
	}

	private static IEnumerable<CssStyleAttributeValue> UseBoldStyles()
	{
		return UseStyles(("font-weight", "bold"));
	}

	private static IEnumerable<CssStyleAttributeValue> UseUnderlineStyles()
	{
		return UseStyles(("text-decoration-line", "underline"));
	}

	public NodeBaseStyleProvider(IReadOnlyDictionary<string, IEnumerable<CssStyleAttributeValue>> nodeStyleMapping)
	{
		this.nodeStyleMapping = nodeStyleMapping;
	}

	public IEnumerable<CssStyleAttributeValue> GetBaseStylesForNode(HtmlNode node)
	{
		var nodeName = node.Name;
		// An unknown tag yields an empty sequence, not null. With the default table the match is
		// case-sensitive, so "B" finds no entry.
		if (!nodeStyleMapping.TryGetValue(nodeName, out var value)) return Enumerable.Empty<CssStyleAttributeValue>();

		return value;
	}
}
