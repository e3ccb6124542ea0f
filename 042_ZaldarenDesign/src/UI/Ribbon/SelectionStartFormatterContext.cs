/*
 * Reads paragraph and character formatting at the start of the active editor's selection, using a
 * zero-length range there, so a selection with mixed formatting reports the values at its first
 * position. With no text editor, most values are null.
 */
using Zaldaren.Model.Text;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;
using System;

namespace Zaldaren.Design.UI.Ribbon;

internal static class SelectionStartFormatterContext
{
    /// <summary>
    /// An expression-bodied property, so the collapsed range is rebuilt from the current selection
    /// on every access.
    /// </summary>
    private static ITextRange? SelectionStart => FormatterContext.TextEditor?.Control.Document.GetRange(FormatterContext.TextEditor.Control.Document.Selection.Start, FormatterContext.TextEditor.Control.Document.Selection.Start);

    private static ITextPara? Paragraph => SelectionStart?.Paragraph;

    private static ITextFont? Font => SelectionStart?.Font;

    public static bool Bullet => Paragraph?.ListType == ListType.Bullet;

    /// <summary>
    /// True for any ListType ordered above Bullet. A null ListType compares false.
    /// </summary>
    public static bool Numbered => Paragraph?.ListType > ListType.Bullet;

    public static int? FirstLineMargin => Paragraph?.FirstLineIndent;

    public static int? IndentLevel => Paragraph?.IndentLevel;

    public static TextAlign? TextAlign => Paragraph?.Alignment;

    public static int? LeadingMargin => Paragraph?.LeftIndent;

    public static float? LineSpacing => Paragraph?.LineSpacing;

    public static LineSpacingRule? LineSpacingRule => Paragraph?.LineSpacingRule;

    public static float? SpaceAfter => Paragraph?.SpaceAfter;

    public static float? SpaceBefore => Paragraph?.SpaceBefore;

    public static ThemeColor? BackColor => Font?.BackColor is { } c ? (ThemeColor)c : null;

    /// <summary>
    /// The property is not nullable, so it returns -1 cast to the enum when there is no editor.
    /// </summary>
    public static CapitalizationType CapitalizationType => Font?.GetCapitalizationType() ?? (CapitalizationType)(-1);

    public static bool? Subscript => Font?.Subscript;

    public static bool? Superscript => Font?.Superscript;

    public static bool? Bold => Font?.Bold;

    public static bool? Italic => Font?.Italic;

    public static bool? Underline => Font?.Underline;

    public static bool? StrikeOut => Font?.StrikeThrough;

    public static ThemeColor? ForeColor => Font?.ForeColor is { } c ? (ThemeColor)c : null;

    public static float? CharacterSpacing => Font?.Spacing;

    public static string? FontName => GetFontName();

    public static float? FontSize => Font?.Size;

    public static Guid? LinkId => SelectionStart?.LinkId;

    /// <summary>
    /// Uses FormatterContext.FontName when it is non-empty. Otherwise it maps the font name at the
    /// caret, which may be empty, through the single selected text-formatting shape, or through the
    /// current theme fonts when there is not exactly one such shape.
    /// </summary>
    private static string? GetFontName()
    {
        string fontName = FormatterContext.FontName;
        if (!string.IsNullOrEmpty(fontName))
        {
            return fontName;
        }

        // If exactly one selected shape formats text, use it to determine the font name
        if (FormatterContext.Shapes.Count == 1 && FormatterContext.Shapes[0] is ITextFormatter shape)
        {
            return shape.MapPlaceholderToFontName(Font?.Name ?? string.Empty);
        }

        return ProjectProvider.CurrentThemeFonts.MapPlaceholderToFontName(Font?.Name ?? string.Empty);
    }
}
