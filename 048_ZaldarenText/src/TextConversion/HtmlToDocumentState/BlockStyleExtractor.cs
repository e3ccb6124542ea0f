/*
 * Computes the block style for an HTML element from its parent block style. The span part comes
 * from the span style extractor, applied to the parent's base span style. The block-level part
 * comes from a per-tag adjuster delegate if one is registered, and otherwise from the parent
 * style.
 */
using Zaldaren.Text.Xml;
using HtmlAgilityPack;
using System.Collections.Generic;

namespace Zaldaren.Text.TextConversion.HtmlToDocumentState;

public class BlockStyleExtractor : IBlockStyleExtractor
{
	/// <summary>
	/// fontSize is the size BlockGenerator takes from the spans before the element, so an adjuster
	/// can size list markers from it; it may be null.
	/// </summary>
	public delegate IBlockStyle StyleAdjuster(HtmlNode node, IBlockStyle parentStyle, float? fontSize);

	private readonly ISpanStyleExtractor spanStyleExtractor;

	private readonly IDictionary<string, StyleAdjuster> styleAdjusters;

	public BlockStyleExtractor(ISpanStyleExtractor spanStyleExtractor, IDictionary<string, StyleAdjuster> styleAdjusters)
	{
		this.spanStyleExtractor = spanStyleExtractor;
		this.styleAdjusters = styleAdjusters;
	}

	public IBlockStyle GetStyle(HtmlNode node, IBlockStyle parentStyle, float? fontSize)
	{
		var parentSpanStyle = parentStyle.BaseSpanStyle;
		var spanStyle = spanStyleExtractor.GetStyle(node, parentSpanStyle);
		var blockStyle = GetElementStyle(node, parentStyle, fontSize);
		// This is assigned after the adjuster runs, so any base span style the adjuster set is
		// replaced by the extractor's result.
		blockStyle.BaseSpanStyle = spanStyle;
		return blockStyle;
	}

	private Xml.BlockStyle GetElementStyle(HtmlNode node, IBlockStyle parentStyle, float? fontSize)
	{
		// The lookup is keyed by node name, such as "ol"; tags with no entry fall through to the
		// parent style.
		if (styleAdjusters.TryGetValue(node.Name, out var adjuster))
		{
			var newStyle = adjuster(node, parentStyle, fontSize);
			return new Xml.BlockStyle(newStyle);
		}

		return new Xml.BlockStyle(parentStyle);
	}
}
