using System.Collections.Generic;
using System.Windows.Documents;

namespace Zaldaren.Wpf.Controls.MarkdownViewer;

/// <summary>
/// Inline content that replaces a matched fragment inside a literal paragraph run.
/// </summary>
/// <param name="Index">Start offset inside the original paragraph text.</param>
/// <param name="Length">Length of the matched markup.</param>
/// <param name="Inlines">Replacement inline content.</param>
public sealed record MarkdownLiteralReplacement(int Index, int Length, IReadOnlyList<Inline> Inlines)
{
    /// <summary>
    /// Gets replacement inline content.
    /// </summary>
    public IReadOnlyList<Inline> Inlines { get; } = Inlines ?? System.Array.Empty<Inline>();
}
