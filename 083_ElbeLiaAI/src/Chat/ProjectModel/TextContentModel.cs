using BlockStyle = Zaldaren.Text.BlockStyle;
using ListStyle = Zaldaren.Text.ListStyle;
using SpanStyle = Zaldaren.Text.SpanStyle;
using System;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Model.Text;
using Zaldaren.Text;
using Zaldaren.Text.Forms;
using Zaldaren.Text.Xml;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// Represents the text content of a text shape, including paragraphs and spans.
/// </summary>
/// <remarks>Used by both typed context and the <c>edit_text_content</c> tool.</remarks>
[SchemaExclude]
[Description("Text content of a text shape, including paragraphs and spans.")]
internal sealed partial class TextContentModel
{
    /// <summary>
    /// Gets or sets whether text shadow is enabled for this text field (object-level ribbon style).
    /// </summary>
    /// <remarks>
    /// Only <see langword="true"/> is serialized; <see langword="null"/> means off and is omitted from JSON
    /// (off is the default and does not need to be transmitted).
    /// </remarks>
    [Description("Optional. When true, text shadow is enabled for this text field (object-level, same as the ribbon). Omitted when shadow is off so context JSON does not include \"shadow\": false.")]
    public bool? Shadow { get; set; }

    /// <summary>
    /// Gets or sets the blocks (paragraphs) contained in this text shape.
    /// </summary>
    [Description("The blocks (paragraphs) of text")]
    public TextBlockModel[]? Blocks { get; set; }

    /// <summary>
    /// Initializes a new instance for JSON deserialization.
    /// </summary>
    public TextContentModel()
    {
    }

    /// <summary>
    /// Builds the model from the text box's rich content when that can be read, and otherwise falls
    /// back to a single span of the truncated plain text. Shadow is applied last so it is set on
    /// either path.
    /// </summary>
    public TextContentModel(ITextBoxBase? textBoxBase, string? truncatedPlainText)
    {
        if (!GetContentAsJsonModel(textBoxBase))
            CreateFromPlainText(textBoxBase, truncatedPlainText);
        ApplyShadowFromTextBox(textBoxBase);
    }

    /// <summary>
    /// Sets <see cref="Shadow" /> only when object-level shadow is on; omits when off (no "shadow": false).
    /// </summary>
    private void ApplyShadowFromTextBox(ITextBoxBase? textBoxBase)
    {
        if (textBoxBase is null)
            return;
        // Null rather than false keeps "shadow" out of the JSON when shadow is off, so a round
        // trip never sends an explicit false.
        Shadow = textBoxBase.TextShadow ? true : null;
    }

    /// <summary>
    /// Turns the blocks back into the editor's document state. With no blocks the result is an
    /// empty string, not an empty document.
    /// </summary>
    public string ToDocumentState()
    {
        if (Blocks is null || Blocks.Length == 0)
            return string.Empty;

        var blocks = Blocks.Select(block =>
        {
            // A block sent without spans still yields a block, so an empty paragraph survives the
            // round trip.
            var spanModels = block.Spans ?? System.Array.Empty<TextSpanModel>();
            var spans = spanModels.Select(spanModel =>
            {
                var style = new SpanStyle();
                // Only a handful of properties is set as default in the xml model
                // cannot use initializers because they would be overridden
                // while deserializing from xml
                if (spanModel.FontFamily is not null)
                    style.FontFamily = spanModel.FontFamily;
                if (spanModel.FontSize is float fs)
                    style.FontSize = fs;
                if (spanModel.FontIsBold is bool bold)
                    style.FontIsBold = bold;
                if (spanModel.FontIsItalic is bool italic)
                    style.FontIsItalic = italic;
                if (spanModel.FontIsUnderline is bool underline)
                    style.FontIsUnderline = underline;
                if (spanModel.FontIsStrikeout is bool strikeout)
                    style.FontIsStrikeout = strikeout;
                // An empty or unparsable color leaves the span color unset, so one bad hex value
                // from the assistant does not fail the whole edit.
                if (!string.IsNullOrEmpty(spanModel.ForegroundColor))
                {
                    try
                    {
                        var color = ColorTranslator.FromHtml(spanModel.ForegroundColor);
                        style.ForegroundColor = new Zaldaren.Model.Text.TextColor(color);
                    }
                    catch
                    {
                        // Ignore invalid color
                    }
                }

                if (spanModel.Elevation is { } elevation)
                    style.Elevation = elevation;

                // Guid.Empty is treated like no link, so a zeroed id never attaches the span to a
                // hyperlink.
                if (spanModel.LinkId is { } linkId && linkId != Guid.Empty)
                    style.LinkId = linkId;

                return new Span(spanModel.Text ?? string.Empty, style);
            }).ToArray();

            // The block always gets at least one span, an empty one with no styling, because an
            // empty paragraph still needs a span.
            if (spans.Length == 0)
                spans = [new Span(string.Empty, SpanStyles.None)];

            var result = new Block
            {
                spans = spans
            };
            // Block style runs after the spans are built. It replaces the default style only when
            // the model carries at least one block field.
            ApplyBlockStyleFromModel(result, block);
            return result;
        }).ToArray();

        // Create a TextContent object and serialize it
        var content = new Content(blocks);
        return Zaldaren.Text.Xml.Serializer.SaveContent(content);
    }

    /// <summary>
    /// This fallback puts the whole text into one block and one span. It takes the box's default
    /// size, font and color so the text keeps its look when rich content is missing.
    /// </summary>
    private void CreateFromPlainText(ITextBoxBase? textBoxBase, string? plainText)
    {
        var text = plainText ?? string.Empty;
        var fontSize = textBoxBase?.GetDefaultFontSize();
        var fontName = (textBoxBase as ITextBaseFormat)?.DefaultFontName;

        // Get default foreground color if available
        string? foregroundColor = null;
        if (textBoxBase is ITextBaseFormat textFormat)
        {
            var defaultColor = textFormat.GetColor(textFormat.DefaultForeColor);
            foregroundColor = ColorTranslator.ToHtml(defaultColor);
        }

        Blocks =
        [
            new TextBlockModel
            {
                Spans =
                [
                    new TextSpanModel
                    {
                        Text = text,
                        FontSize = fontSize,
                        FontFamily = fontName,
                        ForegroundColor = foregroundColor
                    }
                ]
            }
        ];
    }

    /// <summary>
    /// Converts span text and resolved run style to a <see cref="TextSpanModel" /> for typed context.
    /// JSON only includes values that are not <see langword="null" /> after resolution.
    /// </summary>
    /// <param name="span">Source span.</param>
    /// <param name="effectiveStyle">Stacked span+block style when available; otherwise the span's own style.</param>
    /// <param name="colorFactory">Color factory used to turn the resolved foreground color into hex.</param>
    internal static TextSpanModel ToTextSpanModel(ISpan span, ISpanStyle effectiveStyle, IColorFactory? colorFactory)
    {
        // Color is emitted only when both an effective color and a color factory exist. Without a
        // factory, an engine color cannot be turned into hex.
        string? foregroundColor = null;
        // Prefer stacked effective color from the engine when set
        if (effectiveStyle?.ForegroundColor is { } foreground && colorFactory is not null)
            foregroundColor = ColorTranslator.ToHtml(colorFactory.GetColor(foreground));
        // Only superscript and subscript are sent; normal baseline is omitted
        var elevation = effectiveStyle?.Elevation is Zaldaren.Enums.Elevation spanElevation
            && spanElevation is Zaldaren.Enums.Elevation.Superscript or Zaldaren.Enums.Elevation.Subscript
                ? spanElevation
                : (Zaldaren.Enums.Elevation?)null;
        // A missing or empty link id becomes null, so unlinked spans carry no linkId.
        var linkId = effectiveStyle?.LinkId is { } linkGuid && linkGuid != Guid.Empty ? (Guid?)linkGuid : null;
        return new TextSpanModel
        {
            Elevation = elevation,
            LinkId = linkId,
            Text = span.Text,
            FontFamily = effectiveStyle?.FontFamily,
            FontSize = effectiveStyle?.FontSize,
            FontIsBold = effectiveStyle?.FontIsBold,
            FontIsItalic = effectiveStyle?.FontIsItalic,
            FontIsUnderline = effectiveStyle?.FontIsUnderline,
            FontIsStrikeout = effectiveStyle?.FontIsStrikeout,
            ForegroundColor = foregroundColor
        };
    }

    /// <summary>
    /// Resolves the span+block style of a span inside a block, using the shape theme style for block resolution.
    /// </summary>
    /// <param name="block">Block that holds the span.</param>
    /// <param name="span">Span inside the block.</param>
    /// <param name="themeStyle">Shape theme style passed into block resolution.</param>
    internal static ISpanStyle ResolveEffectiveSpanStyle(IBlock block, ISpan span, IBlockStyle themeStyle) =>
        ResolveEffectiveSpanStyle(span, ResolveEffectiveBlockStyle(block, themeStyle));

    /// <summary>
    /// The block's own style stacked over the shape theme style: the block's resolved paragraph style.
    /// </summary>
    internal static IBlockStyle ResolveEffectiveBlockStyle(IBlock block, IBlockStyle themeStyle) =>
        BlockStyles.Stacked(block.Style, themeStyle);

    /// <summary>
    /// Stacks <see cref="ISpan" /> and fully resolved <see cref="IBlockStyle" /> (materialized block, not lazy-only).
    /// </summary>
    internal static ISpanStyle ResolveEffectiveSpanStyle(ISpan span, IBlockStyle effectiveBlockStyle) =>
        SpanStyles.Stacked(span.Style, effectiveBlockStyle.BaseSpanStyle);

    /// <summary>
    /// Builds the text content from the text box by reading block and span styles from the engine.
    /// </summary>
    private bool GetContentAsJsonModel(ITextBoxBase? textBox)
    {
        // Returns false for no box, empty display text, or a box that is not ITextBaseFormat, so
        // the caller falls back to plain text.
        if (textBox is null || string.IsNullOrEmpty(textBox.DisplayText) || textBox is not ITextBaseFormat owner)
            return false;
        var rtfOrState = textBox.DisplayText;
        // The editor is disposed at the end of the method, so every value read from its document
        // is copied into the model before returning.
        using var editor = new TextEditor(owner);
        editor.LoadRtfOrState(rtfOrState, new TextStyleFactory(textBox.Slide), textBox.ThemeTextStyleFactory);
        var document = (IContentHost)((ITextReader)editor.Control).Document;
        var content = document.Content;
        var colorFactory = (editor.Control as TextPane)?.ColorFactory;
        var themeStyle = document.ThemeStyle;
        Blocks = [.. content.Blocks.Select(block =>
        {
            // The block style is resolved once per block and reused for every span in it, rather
            // than resolved again for each span.
            var effectiveBlockStyle = ResolveEffectiveBlockStyle(block, themeStyle);
            var spans = block.Spans.Select(span =>
            {
                var stacked = ResolveEffectiveSpanStyle(span, effectiveBlockStyle);
                return ToTextSpanModel(span, stacked, colorFactory);
            }).ToArray();
            string? blockAlignment = null;
            // Alignment is read as the visual justification, the same form that TryParseTextAlign
            // and FromVisualJustification use on the way back.
            if (block.Style.GetVisualJustification() is { } align)
                blockAlignment = align.ToString();
            var style = block.Style;
            var listModel = TryBuildTextListStyleFromEngine(style.ListStyle, colorFactory);
            return new TextBlockModel
            {
                TextAlign = blockAlignment,
                ListLevel = style.IndentLevel,
                LeadingMargin = style.LeadingMargin,
                FirstLineMargin = style.FirstLineMargin,
                IndentSize = style.IndentSize,
                ListStyle = listModel,
                Spans = spans
            };
        })];
        return true;
    }

    /// <summary>
    /// Parses block horizontal alignment from JSON (same string as emitted: <c>JustifyLeft</c>, <c>Center</c>, etc.).
    /// </summary>
    private static bool TryParseTextAlign(string? textAlign, out Zaldaren.Enums.TextAlign justification)
    {
        // Rejects blank text, and also any numeric string that Enum.TryParse accepts but that
        // names no defined member, for example "42".
        justification = default;
        if (string.IsNullOrWhiteSpace(textAlign))
            return false;
        if (!Enum.TryParse(textAlign, ignoreCase: true, out justification))
            return false;
        return Enum.IsDefined(justification);
    }

    /// <summary>
    /// Applies optional block paragraph fields from JSON when any are present.
    /// </summary>
    private static void ApplyBlockStyleFromModel(Block resultBlock, TextBlockModel block)
    {
        // Flow direction is always left to right here. The style is assigned only when some field
        // was applied, so a block with no paragraph fields keeps the engine default.
        var style = new BlockStyle
        {
            FlowDirection = Zaldaren.Enums.FlowDirection.LeftToRight
        };
        var applied = false;

        if (TryParseTextAlign(block.TextAlign, out var justification))
        {
            style.Justification = style.FromVisualJustification(justification);
            applied = true;
        }

        if (block.ListLevel is { } level)
        {
            style.IndentLevel = level;
            applied = true;
        }

        if (block.LeadingMargin is { } leadingMargin)
        {
            style.LeadingMargin = leadingMargin;
            applied = true;
        }

        if (block.FirstLineMargin is { } firstLineMargin)
        {
            style.FirstLineMargin = firstLineMargin;
            applied = true;
        }

        if (block.IndentSize is { } indentSize)
        {
            style.IndentSize = indentSize;
            applied = true;
        }

        if (BuildListStyleFromModel(block.ListStyle) is { } listStyle)
        {
            style.ListStyle = listStyle;
            applied = true;
        }

        if (applied)
            resultBlock.style = new Zaldaren.Text.Xml.BlockStyle(style);
    }

    /// <summary>
    /// Builds an engine <see cref="ListStyle"/> for list-bullet appearance when tool JSON is present.
    /// </summary>
    private static ListStyle? BuildListStyleFromModel(TextListStyleModel? model)
    {
        // A missing list type or ListType.None yields no list style, so the list fields cannot
        // turn a block into a list by themselves.
        if (model?.ListType is not { } listType || listType == ListType.None)
            return null;
        var listStyle = new ListStyle
        {
            ListType = listType
        };
        // A list keeps the engine's format unless one is given.
        if (model.ListTypeFormat is { } listTypeFormat)
            listStyle.ListTypeFormat = listTypeFormat;
        // Only code points that fit in one UTF-16 char, 0 to 0xFFFF, are used. A value like
        // 0x1F600 is dropped rather than truncated.
        if (model.BulletChar is { } code && code is >= 0 and <= 0xFFFF)
            listStyle.BulletChar = (char)code;
        if (model.BulletFont is not null)
            listStyle.BulletFont = model.BulletFont;
        if (model.Size is { } size)
            listStyle.SizePercent = size;
        if (!string.IsNullOrEmpty(model.Color))
        {
            try
            {
                var color = ColorTranslator.FromHtml(model.Color);
                listStyle.Color = new Zaldaren.Model.Text.TextColor(color);
            }
            catch
            {
                // Ignore invalid color
            }
        }

        return listStyle;
    }

    /// <summary>
    /// Surfaces engine list formatting in <see cref="TextContentToolModel" /> as <see cref="TextListStyleModel" />, so
    /// the assistant can interpret markers consistent with JSON tool parameters. Picture bullets yield null.
    /// </summary>
    private static TextListStyleModel? TryBuildTextListStyleFromEngine(IListStyle? listStyle, IColorFactory? colorFactory)
    {
        // Picture bullets have no JSON form, so they are reported as no list style along with
        // "none".
        if (listStyle is null || listStyle.IsNone || listStyle.IsPictureBullet)
            return null;
        string? colorHex = null;
        if (listStyle.Color is { } color && colorFactory is not null)
        {
            try
            {
                colorHex = ColorTranslator.ToHtml(colorFactory.GetColor(color));
            }
            catch
            {
                // Ignore invalid color
            }
        }

        var bullet = listStyle.BulletChar is { } bulletChar ? (int)bulletChar : (int?)null;
        return new TextListStyleModel
        {
            ListType = listStyle.ListType,
            ListTypeFormat = listStyle.ListTypeFormat,
            BulletChar = bullet,
            BulletFont = listStyle.BulletFont,
            Size = listStyle.SizePercent,
            Color = colorHex
        };
    }
}
