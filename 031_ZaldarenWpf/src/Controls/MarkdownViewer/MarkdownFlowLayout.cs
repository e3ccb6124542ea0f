/*
 * Wraps a flow document in a borderless, transparent FlowDocumentScrollViewer and caps its
 * MaxWidth at the widest measured block plus a fixed margin. Block widths come from recursive
 * helpers: paragraphs sum their inline widths, lists take their widest item plus margins and
 * padding, tables go to MarkdownTableBuilder, and UI containers measure their child at unbounded
 * size. Text is measured with FormattedText at the run's font size plus 2.
 * MeasureWidestWordAcrossInlines separately finds the widest token that cannot wrap, keeping one
 * word's width running across run and span boundaries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;
using Zaldaren.Wpf.Behaviors;

namespace Zaldaren.Wpf.Controls.MarkdownViewer
{
	internal static class MarkdownFlowLayout
	{
		/// <summary>
		/// Added to the widest block width to form MaxWidth: a widest block of 400 gives a MaxWidth
		/// of 430.
		/// </summary>
		private const int ExtraMargins = 30;

		public static FlowDocumentScrollViewer CreateViewer(FlowDocument flowDoc)
		{
			var viewer = new FlowDocumentScrollViewer
			{
				Document = flowDoc,
				BorderThickness = new Thickness(0),
				Background = Brushes.Transparent,
				Padding = new Thickness(0),
				Margin = new Thickness(0, 0, 0, 0),
				HorizontalAlignment = HorizontalAlignment.Left,
				VerticalScrollBarVisibility = ScrollBarVisibility.Hidden,
				IsToolBarVisible = false,
				IsTabStop = false,
			};

			var behavior = new ParentScrollViewerMouseWheelBehavior();
			Interaction.GetBehaviors(viewer).Add(behavior);

			// The viewer is measured and laid out at unbounded size before the loop below measures
			// blocks against it.
			viewer.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			viewer.UpdateLayout();

			// Only Paragraph, List, Table and BlockUIContainer blocks are measured; any other
			// block type adds nothing to the width.
			double maxBlockWidth = 0;
			foreach (var block in flowDoc.Blocks)
			{
				switch (block)
				{
					case Paragraph p:
						// Paragraph width is the sum of its inlines, like list items which sum
						// their inlines.
						maxBlockWidth = Math.Max(maxBlockWidth, p.Inlines.Select(inline => MeasureInlineWidth(inline, viewer)).Sum());
						break;
					case List list:
						maxBlockWidth = Math.Max(maxBlockWidth, MeasureListWidth(list, viewer));
						break;
					case Table table:
						maxBlockWidth = Math.Max(maxBlockWidth, MarkdownTableBuilder.MeasureWidth(table, viewer));
						break;
					case BlockUIContainer container:
						maxBlockWidth = Math.Max(maxBlockWidth, MeasureBlockUiContainerWidth(container));
						break;
				}
			}

			// With no measurable width, for example an empty document, MaxWidth is left unset.
			if (maxBlockWidth > 0)
			{
				viewer.MaxWidth = maxBlockWidth + ExtraMargins;
			}

			// Tables are refitted on every size change and again on Loaded, so they follow the
			// final width of the viewer.
			viewer.SizeChanged += (_, _) => MarkdownTableBuilder.FitToViewerWidth(viewer);
			viewer.Loaded += (_, _) => MarkdownTableBuilder.FitToViewerWidth(viewer);

			return viewer;
		}

		/// <summary>
		/// Each item is as wide as its widest block plus its own left and right margins, and the
		/// list adds its horizontal padding. A widest paragraph of 200 with item margin 8 and
		/// padding 20 gives 228. Nested lists recurse through this method.
		/// </summary>
		public static double MeasureListWidth(List list, FlowDocumentScrollViewer viewer)
		{
			var maxLine = 0.0;
			foreach (ListItem item in list.ListItems)
			{
				var width = item.Blocks.Aggregate(0.0, (current, block) => block switch
				{
					Paragraph p => Math.Max(current, p.Inlines.Select(inline => MeasureInlineWidth(inline, viewer)).Sum()),
					List nestedList => Math.Max(current, MeasureListWidth(nestedList, viewer)),
					Table table => Math.Max(current, MarkdownTableBuilder.MeasureWidth(table, viewer)),
					BlockUIContainer container => Math.Max(current, MeasureBlockUiContainerWidth(container)),
					_ => current,
				});
				maxLine = Math.Max(maxLine, width + item.Margin.Left + item.Margin.Right);
			}
			return maxLine + list.Padding.Left + list.Padding.Right;
		}

		/// <summary>
		/// Runs are measured as text, spans sum their children recursively, and UI containers use
		/// the child's desired size. Line breaks, containers without a child and other inlines
		/// count as 0.
		/// </summary>
		public static double MeasureInlineWidth(Inline inline, FlowDocumentScrollViewer viewer)
		{
			double width = 0;
			switch (inline)
			{
				case Run run:
					var formattedText = new FormattedText(
						run.Text,
						CultureInfo.CurrentUICulture,
						FlowDirection.LeftToRight,
						new Typeface(run.FontFamily, run.FontStyle, run.FontWeight, run.FontStretch),
						run.FontSize + 2,
						Brushes.Black,
						new NumberSubstitution(),
						VisualTreeHelper.GetDpi(viewer).PixelsPerDip
					);
					// Trailing whitespace is included so that spaces between adjacent runs add to
					// the paragraph width.
					width = formattedText.WidthIncludingTrailingWhitespace;
					break;
				case Span span:
					width += span.Inlines.Sum(childInline => MeasureInlineWidth(childInline, viewer));
					break;
				case InlineUIContainer inlineContainer when inlineContainer.Child != null:
					inlineContainer.Child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
					width = inlineContainer.Child.DesiredSize.Width;
					break;
			}

			return width;
		}

		private static double MeasureBlockUiContainerWidth(BlockUIContainer container)
		{
			if (container.Child == null)
			{
				return 0;
			}
			container.Child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			return container.Child.DesiredSize.Width;
		}

		/// <summary>
		/// Finds the widest unbreakable token (maximal whitespace-free run) in the inlines,
		/// accumulating across run boundaries.
		/// </summary>
		public static double MeasureWidestWordAcrossInlines(IEnumerable<Inline> inlines, FlowDocumentScrollViewer viewer)
		{
			// One word's width accumulates across sibling runs and nested spans, so "foo" followed
			// by a bold "bar" measures as a single token.
			var pixelsPerDip = VisualTreeHelper.GetDpi(viewer).PixelsPerDip;
			var widest = 0.0;
			var currentWordWidth = 0.0;

			void Visit(IEnumerable<Inline> siblings)
			{
				foreach (var inline in siblings)
				{
					switch (inline)
					{
						case Run run when run.Text is { Length: > 0 }:
							var typeface = new Typeface(run.FontFamily, run.FontStyle, run.FontWeight, run.FontStretch);
							var text = run.Text;
							var start = 0;
							while (start < text.Length)
							{
								// Non-breaking spaces are not treated as breaks (see
								// IndexOfWhitespace), so they stay inside the current word.
								var breakAt = IndexOfWhitespace(text, start);
								var end = breakAt < 0 ? text.Length : breakAt;
								if (end > start)
								{
									currentWordWidth += MeasureTextWidth(
										text.Substring(start, end - start),
										typeface,
										run.FontSize,
										pixelsPerDip);
								}
								if (breakAt < 0)
								{
									break;
								}
								// Reaching breaking whitespace ends the current word before the
								// whitespace run is skipped.
								FlushWord();
								start = breakAt;
								while (start < text.Length && char.IsWhiteSpace(text[start]))
								{
									start++;
								}
							}
							break;
						case Span span:
							Visit(span.Inlines);
							break;
						case LineBreak:
							FlushWord();
							break;
						// A UI container ends the word in progress and then counts as a token of
						// its own width.
						case InlineUIContainer container when container.Child != null:
							FlushWord();
							container.Child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
							widest = Math.Max(widest, container.Child.DesiredSize.Width);
							break;
					}
				}
			}

			void FlushWord()
			{
				widest = Math.Max(widest, currentWordWidth);
				currentWordWidth = 0;
			}

			Visit(inlines);
			// The final flush records a word that runs up to the end of the inlines.
			FlushWord();
			return widest;
		}

		/// <summary>
		/// Returns the index of the first whitespace at or after startIndex that allows a line
		/// break, or -1. U+00A0, U+2007 and U+202F are skipped as non-breaking.
		/// </summary>
		private static int IndexOfWhitespace(string text, int startIndex)
		{
			for (var i = startIndex; i < text.Length; i++)
			{
				if (char.IsWhiteSpace(text[i]) && text[i] != '\u00A0' && text[i] != '\u2007' && text[i] != '\u202F')
				{
					return i;
				}
			}
			return -1;
		}
		private static double MeasureTextWidth(string text, Typeface typeface, double fontSize, double pixelsPerDip)
		{
			if (text.Length == 0)
			{
				return 0;
			}
			var formattedText = new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, typeface, fontSize + 2, Brushes.Black, new NumberSubstitution(), pixelsPerDip);
			return formattedText.WidthIncludingTrailingWhitespace;
		}

	}
}
