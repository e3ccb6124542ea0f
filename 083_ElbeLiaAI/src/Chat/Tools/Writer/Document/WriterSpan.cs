/*
 * One span of text within a block, with every formatting property nullable so that a missing value
 * can be told apart from an explicit one. Being a record, it supports the with expressions the
 * Markdown formatter uses to copy a span with merged text, and its equality compares every
 * property value. The Description attributes hold each property's text, including the color
 * formats and the rules for link ids and variable names.
 */
using System.ComponentModel;
using System;

namespace ElbeLia.AI.Chat.Tools.Writer.Document;

/// <summary>
/// Represents one span of text and its optional formatting within a block.
/// </summary>
internal sealed record WriterSpan
{
    /// <summary>
    /// The Markdown formatter treats null text as an empty string.
    /// </summary>
    [Description("The text in this span.")]
    public string? Text { get; init; }

    [Description("Optional font family.")]
    public string? FontFamily { get; init; }

    [Description("Optional font size in points.")]
    public float? FontSize { get; init; }

    /// <summary>
    /// The formatter treats null Bold, Italic and Strikeout as false and adds markers only for
    /// true.
    /// </summary>
    [Description("Optional bold state.")]
    public bool? Bold { get; init; }

    [Description("Optional italic state.")]
    public bool? Italic { get; init; }

    [Description("Optional underline state.")]
    public bool? Underline { get; init; }

    [Description("Optional strikeout state.")]
    public bool? Strikeout { get; init; }

    [Description("Optional superscript or subscript elevation.")]
    public Zaldaren.Enums.Elevation? Elevation { get; init; }

    [Description("Optional foreground color as #RRGGBB or #AARRGGBB, with alpha first (not the CSS #RRGGBBAA order).")]
    public string? Color { get; init; }

    [Description("Optional text highlight color as #RRGGBB or #AARRGGBB, with alpha first (not the CSS #RRGGBBAA order). Omitting it keeps the current highlight; #00000000 removes it.")]
    public string? HighlightColor { get; init; }

    [Description("Optional character spacing.")]
    public float? CharacterSpacing { get; init; }

    [Description("Optional displayed text case.")]
    public Zaldaren.Enums.TextCase? TextCase { get; init; }

    /// <summary>
    /// When merging spans for Markdown, a different LinkId keeps two spans apart even if their
    /// emphasis matches.
    /// </summary>
    [Description("Opaque id of an existing hyperlink. Keep ids supplied in context to keep the link; omit it to remove the link. Ids that were not supplied in context are ignored.")]
    public Guid? LinkId { get; init; }

    [Description("Name of an existing Storyline variable represented by this boxed span. Preserve names supplied in context; new names are ignored.")]
    public string? Variable { get; init; }
}
