/*
 * Turns a Markdig ListBlock into a WPF List, one ListItem per ListItemBlock, and recurses for
 * nested lists. Paragraphs and other leaf blocks, code, quotes and tables are built by the
 * injected callbacks. Any other child is passed to addRawSourceBlock together with its source
 * span. CompactLists is read on every Create and CreateItem call, so it must be set before
 * building.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Markdig.Syntax;
using SourceSpan = Markdig.Syntax.SourceSpan;

namespace Zaldaren.Wpf.Controls.MarkdownViewer
{
	internal sealed class MarkdownListBuilder(
		Func<LeafBlock, Span> renderInlines,
		Func<CodeBlock, BlockUIContainer> createCodeBlockContainer,
		Func<QuoteBlock, string, UIElement> createQuote,
		Func<Markdig.Extensions.Tables.Table, string, System.Windows.Documents.Table> createTable,
		Action<BlockCollection, string, SourceSpan> addRawSourceBlock)
	{
		// WPF lays a per-item marker into the parent List's Padding.Left gutter. Set
		// it explicitly: the WPF default is easy to forget, and an unbound Padding
		// leaves zero gutter so every marker collides with the item body.
		private const double DefaultListGutter = 20;
		/// <summary>
		/// Left margin of each item, inside the list gutter. Compact mode uses a gutter of 16 and
		/// an indent of 0 instead of 20 and 8.
		/// </summary>
		private const double DefaultItemIndent = 8;
		private const double CompactListGutter = 16;
		private const double CompactItemIndent = 0;

		public bool CompactLists { get; set; }

		public List Create(ListBlock list, string source)
		{
			var flowList = new List
			{
				MarkerStyle = list.IsOrdered ? TextMarkerStyle.Decimal : TextMarkerStyle.Disc,
				Margin = new Thickness(0),
				Padding = new Thickness(CompactLists ? CompactListGutter : DefaultListGutter, 0, 0, 0)
			};

			// Only a positive start number that parses as an integer with the invariant culture is
			// applied: "3" gives StartIndex 3, while "0" or unparsable text keeps the WPF default.
			if (list.IsOrdered
				&& int.TryParse(
					list.OrderedStart,
					NumberStyles.Integer,
					CultureInfo.InvariantCulture,
					out int orderedStart)
				&& orderedStart > 0)
			{
				flowList.StartIndex = orderedStart;
			}

			foreach (var item in list.OfType<ListItemBlock>())
			{
				flowList.ListItems.Add(CreateItem(item, source));
			}

			return flowList;
		}

		private ListItem CreateItem(ListItemBlock item, string source)
		{
			// The bottom margin of 8 spaces the items apart.
			var listItem = new ListItem
			{
				Margin = new Thickness(CompactLists ? CompactItemIndent : DefaultItemIndent, 0, 0, 8)
			};

			foreach (var child in item)
			{
				switch (child)
				{
					// ParagraphBlock and CodeBlock are both leaf blocks, so they must be tested
					// before the general LeafBlock case or they would be rendered as plain
					// paragraphs.
					case ParagraphBlock p:
						listItem.Blocks.Add(new Paragraph(renderInlines(p)));
						break;
					case ListBlock nested:
						listItem.Blocks.Add(Create(nested, source));
						break;
					case CodeBlock code:
						listItem.Blocks.Add(createCodeBlockContainer(code));
						break;
					case QuoteBlock quote:
						listItem.Blocks.Add(new BlockUIContainer(createQuote(quote, source)));
						break;
					case Markdig.Extensions.Tables.Table table:
						listItem.Blocks.Add(createTable(table, source));
						break;
					case LeafBlock leaf:
						listItem.Blocks.Add(new Paragraph(renderInlines(leaf)));
						break;
					default:
						addRawSourceBlock(listItem.Blocks, source, child.Span);
						break;
				}
			}

			// An item with no rendered blocks gets an empty paragraph, so it still appears as an
			// entry.
			if (listItem.Blocks.Count == 0)
			{
				listItem.Blocks.Add(new Paragraph());
			}
			return listItem;
		}
	}
}
