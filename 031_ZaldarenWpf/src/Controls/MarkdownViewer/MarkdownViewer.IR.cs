using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Zaldaren.Wpf.Controls.MarkdownViewer;

/// <summary>
///     A container for a range of text that will have a color replacement applied
/// </summary>
/// <param name="Index">Where the text match is located within the overall text, match.Index</param>
/// <param name="Length">Length of the matched text, match.Length</param>
/// <param name="Text">The text that was matched, match.Value</param>
/// <param name="Color">The resolved .NET color of the matched text</param>
internal record ColorMatch(int Index, int Length, string Text, Color Color);

/// <summary>
///     A container for a paragraph, a heading, a code block, a list item or other block level element
/// </summary>
internal sealed class MarkdownBlock
{
    public string Content { get; set; } = string.Empty;

    /// <summary>
    /// Empty means no visible text anywhere in the tree. A horizontal rule is never empty even
    /// though it has no content.
    /// </summary>
    public bool IsEmpty
    {
        get
        {
            if (Type == MarkdownBlockType.HorizontalRule || !string.IsNullOrWhiteSpace(Content))
            {
                return false;
            }

            // A block with no sub-items and blank content counts as empty, because All is true for
            // an empty list.
            return SubItems.All(item => item.IsEmpty);
        }
    }

    public List<MarkdownBlock> SubItems { get; set; } = [];
    public MarkdownBlockType Type { get; set; }
    /// <summary>
    /// Zero-based nesting depth; only set on list item blocks.
    /// </summary>
    public int ListLevel { get; set; }
    /// <summary>
    /// Number of '#' characters, from 1 to 6; only set on heading blocks.
    /// </summary>
    public int HeadingLevel { get; set; }
    public string? CodeBlockLanguage { get; set; }

    /// <summary>
    /// Will be true for paragraph sub-item blocks are are actually just text that follows a list item
    /// </summary>
    public bool IsListContinuation { get; set; }

    /// <summary>
    /// Matches for rendering colors into the paragraph text
    /// </summary>
    public List<ColorMatch> ColorMatches { get; set; } = [];
}

internal enum MarkdownBlockType
{
    Paragraph,
    Heading,
    BlockQuote,
    Code,
    UnorderedList,
    OrderedList,
    HorizontalRule
}
