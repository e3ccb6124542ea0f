/*
 * Holds one paragraph's optional formatting settings together with its text spans, as an immutable
 * record. A null setting means it was not given. The Description attributes give a text
 * description of each field. WriterBlockNormalizer copies blocks with `with` expressions and
 * changes only Spans, so each block split off from a multi-line block keeps the original's style,
 * alignment, margins and list settings.
 */
using Zaldaren.Enums;
using System.Collections.Generic;
using System.ComponentModel;
using WriterListType=Zaldaren.Model.Text.ListType;
using WriterFlowDirection=Zaldaren.Enums.FlowDirection;

namespace ElbeLia.AI.Chat.Tools.Writer.Document;

/// <summary>
/// Represents one writer paragraph or list item as sequential formatted spans.
/// </summary>
internal sealed record WriterBlock
{
    [Description("Optional paragraph style identifier, such as H1, H2, P, or Blockquote.")]
    public string? TextStyle { get; init; }

    [Description("Optional visual paragraph alignment.")]
    public TextAlign? Align { get; init; }

    [Description("Optional paragraph writing direction.")]
    public WriterFlowDirection? Direction { get; init; }

    [Description("Optional list nesting level.")]
    public int? IndentLevel { get; init; }

    [Description("Optional leading paragraph margin in document units.")]
    public float? LeadingMargin { get; init; }

    [Description("Optional trailing paragraph margin in document units.")]
    public float? TrailingMargin { get; init; }

    [Description("Optional first-line or hanging-indent margin in document units.")]
    public float? FirstLineMargin { get; init; }

    [Description("Optional indentation step size in document units.")]
    public float? IndentSize { get; init; }

    [Description("Optional line spacing rule.")]
    public LineSpacingRule? LineSpacingRule { get; init; }

    [Description("Optional line spacing value interpreted according to lineSpacingRule.")]
    public float? LineSpacing { get; init; }

    [Description("Optional spacing before the paragraph in document units.")]
    public float? SpacingBefore { get; init; }

    [Description("Optional spacing after the paragraph in document units.")]
    public float? SpacingAfter { get; init; }

    /// <summary>
    /// When List has a Type other than the enum default, SplitListItems drops every empty paragraph
    /// created by line breaks, instead of only a trailing one.
    /// </summary>
    [Description("Optional list marker formatting. Omit for non-list paragraphs.")]
    public WriterListStyle? List { get; init; }

    /// <summary>
    /// Spans is not initialized here and stays null if a creator omits it. SplitListItems replaces
    /// a null array with an empty one before reading it.
    /// </summary>
    [Description("The formatted spans in this paragraph.")]
    public WriterSpan[] Spans { get; init; } = default!;
}
