using System.ComponentModel;
using System;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// Span-level props from typed context; optional fields mirror <see cref="TextContentToolModel" />/<see cref="TextBlockModel" />
/// for chat model alignment.
/// </summary>
/// <remarks>
/// Context snapshots treat properties as optional with <see langword="null" /> semantics.
/// Omitted properties inherit the parent defaults.
/// </remarks>
[SchemaExclude]
internal sealed class TextSpanModel
{
    /// <summary>
    /// JSON <c>elevation</c>: <c>superscript</c> or <c>subscript</c>, or <c>normal</c> to clear. See
    /// <see cref="ProjectModel.TextContentToolModel.Blocks" /> clamp rules.
    /// </summary>
    [Description("Optional. superscript or subscript for this span (JSON: elevation). Omitted for normal baseline. Values: superscript, subscript, or normal to clear sup/sub on this run when applying updates.")]
    public Zaldaren.Enums.Elevation? Elevation { get; init; }

    /// <summary>
    /// Optional hyperlink id for this run (see <see cref="ISpanStyle.LinkId" />); preserve on edits so <c>linkId</c> stays attached.
    /// </summary>
    [Description("Optional. Hyperlink id for this run (JSON: linkId). Opaque GUID matching the text shape hyperlink table; preserve when editing text or formatting so the link stays attached. Omitted when the span is not linked.")]
    public Guid? LinkId { get; init; }

    /// <summary>
    /// The text content of the span
    /// </summary>
    [Description("The text content of the span")]
    public string? Text { get; init; }

    /// <summary>
    /// The font family name, or null to inherit from parent
    /// </summary>
    [Description("The font family name")]
    public string? FontFamily { get; init; }

    /// <summary>
    /// The font size in points, or null to inherit from parent
    /// </summary>
    [Description("The font size in points")]
    public float? FontSize { get; init; }

    /// <summary>
    /// Whether the text is bold, or null to inherit from parent
    /// </summary>
    [Description("Whether the text is bold")]
    public bool? FontIsBold { get; init; }

    /// <summary>
    /// Whether the text is italic, or null to inherit from parent
    /// </summary>
    [Description("Whether the text is italic")]
    public bool? FontIsItalic { get; init; }

    /// <summary>
    /// Whether the text is underlined, or null to inherit from parent
    /// </summary>
    [Description("Whether the text is underlined")]
    public bool? FontIsUnderline { get; init; }

    /// <summary>
    /// Whether the text has strikeout, or null to inherit from parent
    /// </summary>
    [Description("Whether the text has strikeout")]
    public bool? FontIsStrikeout { get; init; }

    /// <summary>
    /// The foreground color as hex (e.g. "#FF0000"), or null to inherit from parent
    /// </summary>
    [Description("The foreground color as hex (e.g. #FF0000)")]
    public string? ForegroundColor { get; init; }
}
