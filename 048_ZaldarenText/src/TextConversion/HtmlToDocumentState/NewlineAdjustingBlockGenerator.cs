using Zaldaren.Text.Xml;
using HtmlAgilityPack;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Text.TextConversion.HtmlToDocumentState;

/// <summary>
/// Decorates another generator so "\n" inside blocks becomes "\r", leaving only a block's final
/// "\n" as the terminator.
/// </summary>
public class NewlineAdjustingBlockGenerator : IBlockGenerator
{
	private readonly IBlockGenerator subGenerator;

	public NewlineAdjustingBlockGenerator(IBlockGenerator subGenerator)
	{
		this.subGenerator = subGenerator;
	}

	public static IBlockGenerator Build(IBlockGenerator subGenerator)
	{
		return new NewlineAdjustingBlockGenerator(subGenerator);
	}

	public static IBlockGenerator BuildWithNewlineBlockTermination(IBlockGenerator subGenerator)
	{
		return new StringTerminatingBlockGenerator(Build(subGenerator), "\n", false);
	}

	public IEnumerable<IBlock> CreateBlocks(HtmlNode node, IBlockStyle parentStyle)
	{
		return subGenerator.CreateBlocks(node, parentStyle)
		 .Select(ReplaceNewlines);
	}

	private IBlock ReplaceNewlines(IBlock block)
	{
		// Blocks without spans pass through as is.
		var spans = (block.Spans ?? Enumerable.Empty<ISpan>()).ToList();
		if (spans.Count == 0)
			return block;

		return new Xml.Block(block)
		{
			spans = spans.Take(spans.Count - 1).Select(ReplaceNonLastSpanNewLines)
			 .Append(ReplaceLastSpanNewLines(spans.Last())).ToArray()
		};
	}

	/// <summary>
	///  Character '\n' is legacy line break, and we replace it with '\r'.
	/// </summary>
	/// <param name="span">A non-last span in a block</param>
	/// <returns>The same span with synthetic '\n' replaced with '\r'</returns>
	private Xml.Span ReplaceNonLastSpanNewLines(ISpan span)
	{
		return ReplaceNewLines(span, true);
	}

	/// <summary>
	/// Character '\n' is the block termination sequence, which represents a paragraph or a soft line break.
	/// </summary>
	/// <param name="span">A last span in a block.</param>
	/// <returns>The same span with synthetic '\n' replaced with '\r', except the last one</returns>
	private Xml.Span ReplaceLastSpanNewLines(ISpan span)
	{
		return ReplaceNewLines(span, false);
	}

	private Xml.Span ReplaceNewLines(ISpan span, bool replaceLastNewline)
	{
		// May be an empty tag, like <br> or <li>, in which case push as empty string
		var text = span.Text;
		if (string.IsNullOrEmpty(text))
			return new Xml.Span(text, span.Style);

		// In the last span every "\n" but its final character is replaced, e.g. "a\nb\n" gives
		// "a\rb\n"; a final character that is not "\n" is kept as it is.
		var processedText = (replaceLastNewline ? text : text[..^1]).Replace("\n", "\r");
		var lastChar = replaceLastNewline ? string.Empty : text[^1].ToString();

		return new Xml.Span(processedText + lastChar, span.Style);
	}
}
