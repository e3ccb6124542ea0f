using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// One paragraph block in JsonText format.
/// </summary>
internal sealed class TextBlockModel
{
    /// <summary>Optional paragraph alignment (JSON: <c>textAlign</c>). Use Left, Center, Right, or Justify. Leading and Trailing are accepted for logical alignment in RTL contexts.</summary>
    [Description("Optional paragraph alignment (JSON: textAlign). Use Left, Center, Right, or Justify. Leading and Trailing are accepted for logical alignment in RTL contexts.")]
    public string? TextAlign { get; init; }

    /// <summary>Optional list nesting level (JSON: <c>listLevel</c>).</summary>
    [Description("Optional list nesting level (JSON: listLevel).")]
    public int? ListLevel { get; init; }

    /// <summary>Optional paragraph leading margin in document units (JSON: <c>leadingMargin</c>).</summary>
    [Description("Optional paragraph leading margin in document units (JSON: leadingMargin).")]
    public float? LeadingMargin { get; init; }

    /// <summary>Optional first line margin / hanging indent (JSON: <c>firstLineMargin</c>).</summary>
    [Description("Optional first line margin / hanging indent (JSON: firstLineMargin).")]
    public float? FirstLineMargin { get; init; }

    /// <summary>Optional indent size (JSON: <c>indentSize</c>).</summary>
    [Description("Optional indent size (JSON: indentSize).")]
    public float? IndentSize { get; init; }

    /// <summary>Optional list marker style (JSON: <c>listStyle</c>). Omitted for non-list paragraphs; omitted when the paragraph uses a picture bullet (not supported in JsonText v1).</summary>
    [Description("Optional list marker style (JSON: listStyle). Omitted for non-list paragraphs; omitted when the paragraph uses a picture bullet (not supported in JsonText v1).")]
    public TextListStyleModel? ListStyle { get; init; }

    /// <summary>The spans within this block</summary>
    [Description("The spans within this block")]
    public TextSpanModel[]? Spans { get; init; }
}
