using Zaldaren.Text.Xml;
using HtmlAgilityPack;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Text.TextConversion.HtmlToDocumentState;

/// <summary>
/// Walks HTML and yields blocks: inline runs are gathered into one block, and block elements start
/// new ones.
/// </summary>
public class BlockGenerator : IBlockGenerator
{
	private static readonly ISet<string> HtmlSpanElements = new HashSet<string>
	{
		"#text", "span", "br", "a", "b", "strong", "i", "em", "u"
	};

	private static readonly ISet<string> HtmlBlockElements = new HashSet<string>
	{
		"html", "body", "div", "ul", "ol", "li", "p", "h1", "h2", "h3", "h4", "h5", "h6"
	};

	private readonly ISpanGenerator spanGenerator;
	private readonly ISpanStyleExtractor spanStyleExtractor;
	protected readonly IBlockStyleExtractor blockStyleExtractor;

	public BlockGenerator() : this(new RawTextSpanGenerator())
	{
	}

	public BlockGenerator(ISpanGenerator spanGenerator) : this(spanGenerator, new SimpleBlockStyleExtractor(), new SpanStyleExtractor())
	{
	}

	public BlockGenerator(ISpanGenerator spanGenerator, IBlockStyleExtractor blockStyleExtractor, ISpanStyleExtractor spanStyleExtractor)
	{
		this.spanGenerator = spanGenerator;
		this.spanStyleExtractor = spanStyleExtractor;
		this.blockStyleExtractor = blockStyleExtractor;
	}

	/// <summary>
	/// Lazy: nothing is built until the sequence is enumerated.
	/// </summary>
	public IEnumerable<IBlock> CreateBlocks(HtmlNode node, IBlockStyle parentStyle)
	{
		var currentSpans = new List<ISpan>();

		// keep track of the font size for this block, for generating the list style size
		var lastFontSize = parentStyle.BaseSpanStyle.FontSize;

		// Nodes in neither set, such as table or font, are descended into with the parent style
		// and make no block themselves.
		foreach (var child in node.ChildNodes)
		{
			if (IsTextNode(child))
			{
				var style = parentStyle.BaseSpanStyle;
				currentSpans.AddRange(CreateSpans(child, style));
			}
			else if (IsBlockNode(child))
			{
				// Terminate the existing span list (if any) as a Block.
				if (currentSpans.Any())
				{
					// find the last style of the current spans to use as the font-size for the list
					lastFontSize = currentSpans.Where(span => span.Style.FontSize.HasValue).Select(span => span.Style.FontSize).LastOrDefault() ?? lastFontSize;
					// make a block out of the span list
					yield return BuildBlock(currentSpans, parentStyle);
					// A fresh list is needed because the yielded block may still refer to the old
					// one.
					currentSpans = new List<ISpan>();
				}

				var style = blockStyleExtractor.GetStyle(child, parentStyle, lastFontSize);
				var subBlocks = CreateBlocks(child, style);
				foreach (var subBlock in subBlocks) yield return subBlock;
				// No separator after the last child, so a trailing paragraph adds no empty line.
				if (child.Name == "p" && child != node.LastChild)
				{
					// Add a placeholder newline block to mark the end of a paragraph
					// that is followed by further content.
					yield return BuildBlock(new[] {new Xml.Span("\n", parentStyle.BaseSpanStyle)}, parentStyle);
				}
			}
			else
			{
				foreach (var subBlock in CreateBlocks(child, parentStyle))
					yield return subBlock;
			}
		}

		// There are still some spans left in this node - make a block and return them
		if (currentSpans.Any()) yield return BuildBlock(currentSpans, parentStyle);
	}

	/// <summary>
	/// Only leaf nodes become spans; styles build up from parent to child on the way down.
	/// </summary>
	protected IEnumerable<ISpan> CreateSpans(HtmlNode node, ISpanStyle parentStyle)
	{
		var nodeStyle = spanStyleExtractor.GetStyle(node, parentStyle);

		if (!node.HasChildNodes)
			yield return
				new StyledSpanWrapper(spanGenerator.CreateSpan(node), nodeStyle);

		foreach (var child in node.ChildNodes)
		foreach (var span in CreateSpans(child, nodeStyle))
			yield return span;
	}

	private Xml.Block BuildBlock(IEnumerable<ISpan> spans, IBlockStyle style)
	{
		return new Xml.Block
		{
			spans = spans.Select(s => new Xml.Span(s)).ToArray(),
			style = new Xml.BlockStyle(style)
		};
	}

	private bool IsTextNode(HtmlNode node)
	{
		return HtmlSpanElements.Contains(node.Name);
	}

	private bool IsBlockNode(HtmlNode node)
	{
		return HtmlBlockElements.Contains(node.Name);
	}
}
