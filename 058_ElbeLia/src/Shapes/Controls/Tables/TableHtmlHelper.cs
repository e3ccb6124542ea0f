/*
 * Reads layout and formatting from a parsed HTML table. Row heights come from each row's height
 * attribute, and column widths come from the first row's cells. Both are parsed as digits only and
 * raised to a minimum size. The column list is then padded to the widest row, with colspans
 * counted. The other helpers test node names case-insensitively, read class and style attributes,
 * and find rows, cells, divs, paragraphs, spans and formatting tags at any depth.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;

namespace ElbeLia.Shapes.Controls.Tables
{
	internal static class TableHtmlHelper
	{
		#region Fields

		/// <summary>
		/// Floor for every column width; also the width given to padded columns that the first row
		/// lacks.
		/// </summary>
		private const float MinimumColumnWidth = 25;

		private const float MinimumRowHeight = 32;

		private const string TagBold = "b";

		private const string TagCell = "td";

		private const string TagClass = "class";

		private const string TagColumnSpan = "colspan";

		private const string TagDiv = "div";

		private const string TagHeaderCell = "th";

		private const string TagHeight = "height";

		private const string TagItalic = "i";

		private const string TagParagraph = "p";

		private const string TagRow = "tr";

		private const string TagRowSpan = "rowspan";

		private const string TagSpan = "span";

		private const string TagStrikethrough = "s";

		private const string TagStyle = "style";

		private const string TagSubscript = "sub";

		private const string TagSuperscript = "sup";

		private const string TagText = "#text";

		private const string TagUnderline = "u";

		private const string TagWidth = "width";

		/// <summary>
		/// Appended to the table node's own XPath, so tr elements at any depth under that table are
		/// selected.
		/// </summary>
		private const string XPathTableRows = "//tr";

		#endregion Fields

		#region Methods

		/// <summary>
		/// Returns one height per matched tr, in document order; when nothing matches, SelectNodes
		/// yields null and the list is empty.
		/// </summary>
		public static List<float> GetRowDimensions(HtmlNode tableNode)
		{
			HtmlNodeCollection tableRows = tableNode.SelectNodes(tableNode.XPath + XPathTableRows);

			var heights = new List<float>();

			foreach (HtmlNode cell in tableRows ?? Enumerable.Empty<HtmlNode>())
			{
				float width = 0;
				if (cell.Attributes[TagHeight] != null)
				{
					// Takes the first run of digits, so "48px" gives 48 and "12.5" gives 12. A
					// value without digits leaves 0, which the floor raises to 32.
					Match match = Regex.Match(cell.Attributes[TagHeight].Value, "\\d+");
					if (match.Success)
						float.TryParse(match.Value, out width);
				}

				if (width < MinimumRowHeight)
					width = MinimumRowHeight;

				heights.Add(width);
			}

			return heights;
		}

		/// <summary>
		/// Splits each first-row cell's width evenly over its colspan and floors each share at 25.
		/// It then pads with 25s up to the column count of the widest row.
		/// </summary>
		public static List<float> GetColumnDimensions(HtmlNode tableNode)
		{
			HtmlNode firstRow = GetRowNodes(tableNode).FirstOrDefault();

			var widths = new List<float>();

			foreach (HtmlNode cell in firstRow == null ? Enumerable.Empty<HtmlNode>() : GetCellNodes(firstRow))
			{
				int columnSpan = GetCellColumnSpan(cell);
				// A colspan of zero or less adds no entries, so the division never sees a zero
				// divisor. For example, width="150" with colspan 2 gives two entries of 75.
				// Width="40" with colspan 2 gives 20 each, which is raised to 25.
				for (int i = 1; i <= columnSpan; i++)
				{
					float width = 0;
					if (cell.Attributes[TagWidth] != null)
					{
						Match match = Regex.Match(cell.Attributes[TagWidth].Value, "\\d+");
						if (match.Success && float.TryParse(match.Value, out float parsedWidth))
							width = parsedWidth / columnSpan;
					}

					if (width < MinimumColumnWidth)
						width = MinimumColumnWidth;

					widths.Add(width);
				}
			}

			var minCols = GetMinimumRequiredColumnCount(tableNode);

			// Example: a first row of two single cells and a later row of three cells gives [w1,
			// w2, 25].
			if (minCols > widths.Count)
				for (int i = widths.Count + 1; i <= minCols; i++)
					widths.Add(MinimumColumnWidth);

			return widths;
		}

		/// <summary>
		/// Matches td and th at any depth below the row, not only direct children.
		/// </summary>
		public static IEnumerable<HtmlNode> GetCellNodes(HtmlNode row)
		{
			return row.Descendants().Where(n => n.Name == TagCell || n.Name == TagHeaderCell);
		}

		/// <summary>
		/// Returns 1 when colspan is absent or not an integer; zero and negative values come back
		/// as parsed.
		/// </summary>
		public static int GetCellColumnSpan(HtmlNode cell)
		{
			if (!cell.Attributes.Contains(TagColumnSpan) ||
				!int.TryParse(cell.Attributes[TagColumnSpan].Value, out int columnSpan))
				return 1;

			return columnSpan;
		}

		/// <summary>
		/// Uses the same fallback rules as GetCellColumnSpan, applied to rowspan.
		/// </summary>
		public static int GetCellRowSpan(HtmlNode cell)
		{
			if (!cell.Attributes.Contains(TagRowSpan) ||
				!int.TryParse(cell.Attributes[TagRowSpan].Value, out int rowSpan))
				return 1;

			return rowSpan;
		}

		/// <summary>
		/// Takes the largest colspan-weighted cell count over all rows. A span of 1 or less counts
		/// as one column, and a table without rows gives 0.
		/// </summary>
		private static int GetMinimumRequiredColumnCount(HtmlNode tableNode)
		{
			var minimum = 0;

			foreach (HtmlNode row in GetRowNodes(tableNode))
			{
				var columns = 0;
				foreach (HtmlNode cell in GetCellNodes(row))
				{
					var colSpan = GetCellColumnSpan(cell);
					if (colSpan > 1)
						columns += colSpan;
					else
						columns++;
				}

				if (minimum < columns)
					minimum = columns;
			}

			return minimum;
		}

		public static bool IsBoldNode(HtmlNode node)
		{
			return node.Name.Equals(TagBold, StringComparison.OrdinalIgnoreCase);
		}

		public static bool IsDivNode(HtmlNode node)
		{
			return node.Name.Equals(TagDiv, StringComparison.OrdinalIgnoreCase);
		}

		public static bool IsHeaderNode(HtmlNode node)
		{
			// Matches h1 through h6 regardless of case.
			return new[] { "h1", "h2", "h3", "h4", "h5", "h6" }.Any(s => s.Equals(node.Name, StringComparison.OrdinalIgnoreCase));
		}

		public static bool IsItalicNode(HtmlNode node)
		{
			return node.Name.Equals(TagItalic, StringComparison.OrdinalIgnoreCase);
		}

		public static bool IsParagraphNode(HtmlNode node)
		{
			return node.Name.Equals(TagParagraph, StringComparison.OrdinalIgnoreCase);
		}

		public static bool IsSpanNode(HtmlNode node)
		{
			return node.Name.Equals(TagSpan, StringComparison.OrdinalIgnoreCase);
		}

		public static bool IsStrikethroughNode(HtmlNode node)
		{
			return node.Name.Equals(TagStrikethrough, StringComparison.OrdinalIgnoreCase);
		}

		public static bool IsSubscriptNode(HtmlNode node)
		{
			return node.Name.Equals(TagSubscript, StringComparison.OrdinalIgnoreCase);
		}

		public static bool IsSuperscriptNode(HtmlNode node)
		{
			return node.Name.Equals(TagSuperscript, StringComparison.OrdinalIgnoreCase);
		}

		public static bool IsTextNode(HtmlNode node)
		{
			return node.Name.Equals(TagText, StringComparison.OrdinalIgnoreCase);
		}

		public static bool IsUnderlineNode(HtmlNode node)
		{
			return node.Name.Equals(TagUnderline, StringComparison.OrdinalIgnoreCase);
		}

		public static string GetClass(HtmlNode node)
		{
			// Null when the node has no class attribute.
			return node.Attributes[TagClass]?.Value;
		}

		/// <summary>
		/// Unlike the Is helpers, these finders compare names with exact, case-sensitive equality.
		/// </summary>
		public static IEnumerable<HtmlNode> GetDivNodes(HtmlNode row)
		{
			return row.Descendants().Where(n => n.Name == TagDiv);
		}

		public static IEnumerable<HtmlNode> GetParagraphNodes(HtmlNode cell)
		{
			return cell.Descendants().Where(n => n.Name == TagParagraph);
		}

		public static IEnumerable<HtmlNode> GetRowNodes(HtmlNode table)
		{
			return table.Descendants(TagRow);
		}

		public static IEnumerable<HtmlNode> GetSpanNodes(HtmlNode paragraph)
		{
			return paragraph.Descendants().Where(n => n.Name == TagSpan);
		}

		public static IEnumerable<HtmlNode> GetStrikethroughNodes(HtmlNode paragraph)
		{
			return paragraph.Descendants().Where(n => n.Name == TagStrikethrough);
		}

		public static string GetStyle(HtmlNode node)
		{
			// Entity-escaped characters in the style value come back decoded.
			return HttpUtility.HtmlDecode(node.Attributes[TagStyle]?.Value);
		}

		/// <summary>
		/// True only when a style attribute exists and contains "mso-special-format:" exactly, with
		/// case significant.
		/// </summary>
		public static bool HasBulletStyle(HtmlNode node)
		{
			if (node.HasAttributes)
			{
				HtmlAttribute attribute = node.Attributes[TagStyle];
				if (attribute != null)
					return attribute.Value.Contains("mso-special-format:");
			}

			return false;
		}

		public static bool HasClass(HtmlNode node)
		{
			return node.Attributes[TagClass] != null;
		}

		public static bool HasDivNodes(HtmlNode cell)
		{
			return cell.Descendants().Any(n => n.Name == TagDiv);
		}

		public static bool HasParagraphNodes(HtmlNode cell)
		{
			return cell.Descendants().Any(n => n.Name == TagParagraph);
		}

		public static bool HasSpanNodes(HtmlNode paragraph)
		{
			return paragraph.Descendants().Any(n => n.Name == TagSpan);
		}

		public static bool HasStrikethroughNodes(HtmlNode paragraph)
		{
			return paragraph.Descendants().Any(n => n.Name == TagStrikethrough);
		}

		public static bool HasStyle(HtmlNode node)
		{
			return node.Attributes[TagStyle] != null;
		}

		public static bool HasUnderlineNodes(HtmlNode paragraph)
		{
			return paragraph.Descendants().Any(n => n.Name == TagUnderline);
		}

		#endregion Methods
	}
}
