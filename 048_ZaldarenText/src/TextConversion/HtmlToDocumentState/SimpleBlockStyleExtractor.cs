/*
 * Derives a child block's style from its parent's. Only "ul" (bullets) and "ol" (Arabic numbering)
 * change anything, and they change only the list style; every other tag keeps the parent's style.
 * The font size argument is not used.
 */
using Zaldaren.Model.Text;
using Zaldaren.Text.Xml;
using HtmlAgilityPack;
using System.Collections.Generic;

namespace Zaldaren.Text.TextConversion.HtmlToDocumentState;

public sealed class SimpleBlockStyleExtractor : IBlockStyleExtractor
{
	/// <summary>
	/// Only the ListStyle of these entries reaches the result; their other constructor values are
	/// never read.
	/// </summary>
	private static readonly IDictionary<string, IBlockStyle> ElementStyleMap =
		new Dictionary<string, IBlockStyle>
		{
			{ "ul", new BlockStyle(BlockStyles.None, null, 1f) { ListStyle = ListStyles.Bullet } },
			{ "ol", new BlockStyle(BlockStyles.None, null, 1f) { ListStyle = ListStyles.NumberedAsArabic } }
		};

	public IBlockStyle GetStyle(HtmlNode node, IBlockStyle parentStyle, float? fontSize)
	{
		var elementStyle = GetElementStyle(node.Name);
		return ApplyElementStyleToParentStyle(parentStyle, elementStyle);
	}

	private IBlockStyle GetElementStyle(string nodeName)
	{
		return ElementStyleMap.TryGetValue(nodeName, out var result)
			? result
			: BlockStyles.None;
	}

	private Xml.BlockStyle ApplyElementStyleToParentStyle(IBlockStyle parentStyle, IBlockStyle elementStyle)
	{
		var style = new Xml.BlockStyle(parentStyle);

		// Tags missing from the map resolve to BlockStyles.None and return the parent style, list
		// style included, so an "li" inside a "ul" stays bulleted.
		if (elementStyle.Equals(BlockStyles.None)) return style;

		style.ListStyle = elementStyle.ListStyle;

		return style;
	}
}
