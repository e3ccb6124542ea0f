/*
 * Holds the inputs for importing a model response (source text, theme style, color factory,
 * allowed variable names) plus lookup tables that stay empty until they are filled during the
 * import. Tables keyed by IBlock compare keys by reference, so two distinct block objects never
 * share an entry even if they compare equal. String-keyed tables and the style key set use ordinal
 * comparison, so case and culture differences give separate keys.
 */
using Zaldaren.Text;
using System;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Writer.Document;

/// <summary>
/// Carries the source text, theme defaults, and reference lookup tables used while importing a model response.
/// </summary>
internal sealed class WriterImportContext(
    WriterTextSource source,
    IBlockStyle themeStyle,
    IColorFactory colorFactory,
    ISet<string> allowedVariables)
{
    public WriterTextSource Source { get; } = source;
    public IBlockStyle ThemeStyle { get; } = themeStyle;
    public IColorFactory ColorFactory { get; } = colorFactory;
    public ISet<string> AllowedVariables { get; } = allowedVariables;
    public Dictionary<string, WriterSourceSpanStyle> SourceSpanStylesByText { get; } = new(StringComparer.Ordinal);
    /// <summary>
    /// ReferenceEqualityComparer keys on object identity, so a block's entry is found only with the
    /// same instance.
    /// </summary>
    public Dictionary<IBlock, WriterSourceSpanStyle[]> SourceSpanStylesByBlock { get; } = new(ReferenceEqualityComparer.Instance);
    public Dictionary<IBlock, WriterBlock> ShownSourceBlocks { get; } = new(ReferenceEqualityComparer.Instance);
    /// <summary>
    /// Nested by block, then by link Guid, with a list because one link id can appear more than
    /// once in a block.
    /// </summary>
    public Dictionary<IBlock, Dictionary<Guid, List<WriterSourceLink>>> SourceLinksByBlock { get; } = new(ReferenceEqualityComparer.Instance);
    public Dictionary<string, IBlock> NewParagraphSources { get; } = new(StringComparer.Ordinal);
    public List<Zaldaren.Model.Text.TextColor> SourceThemeColors { get; } = [];
    public List<string> DroppedTokens { get; } = [];
    public HashSet<string> SourceTextStyleKeys { get; } = new(StringComparer.Ordinal);
}

internal sealed record WriterSourceLink(string Before, string Text, string After);

internal sealed class WriterSourceSpanStyle(ISpanStyle raw, ISpanStyle effective, string text)
{
    public ISpanStyle Raw { get; } = raw;
    public ISpanStyle Effective { get; } = effective;
    public string Text { get; } = text;
}

/// <summary>
/// Groups adjacent spans that point to the same hyperlink.
/// </summary>
internal sealed class WriterLinkRun(int block, int span, string text)
{
    public int Block { get; } = block;
    public int FirstSpan { get; } = span;
    /// <summary>
    /// Starts equal to FirstSpan; raising it extends the run over following spans.
    /// </summary>
    public int LastSpan { get; set; } = span;
    /// <summary>
    /// The constructor turns null text into an empty string; the setter takes the value as given.
    /// </summary>
    public string Text { get; set; } = text ?? string.Empty;
}
