/*
 * Finds which font faces a shape uses and renames one font across the shape's text and its font
 * property. GetFontFaces takes one of two paths. A placeholder reports only its single default
 * font. Any other shape merges the faces in its raw text with its resolved font name, drops
 * placeholder fonts, logs the result and removes whitelisted faces. ReplaceFont rewrites the text
 * and, when the font name refers directly to the old font, the font name too, inside one undo
 * grouping. The undo manager and document helper are protected so that derived sources can reuse
 * them.
 */
namespace ElbeLia.FontSources;

using System.Collections.Generic;
using System.Linq;
using static Zaldaren.Diagnostics.Loggers;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Windows.Forms;
using Zaldaren.Model.Text;
using Zaldaren.Text;
using Zaldaren.Undo;
using Microsoft.Extensions.Logging;
using Zaldaren.Design.Properties;
using Resources = Zaldaren.Design.Properties.Resources;

internal class ShapeFontSource : IFontSource
{
    private readonly IShape shape;
    protected readonly IUndoManager undoManager;
    protected readonly IDocumentStateHelper documentStateHelper;

    /// <summary>
    /// GetFontFaces removes these faces from its result, and the log message lists them. The
    /// sequence is stored as given and enumerated on every call.
    /// </summary>
    private readonly IEnumerable<string> whitelistedFontFaces;

    public ShapeFontSource(IShape shape, IUndoManager undoManager, IDocumentStateHelper documentStateHelper, IEnumerable<string> whitelistedFontFaces)
    {
        this.shape = shape;
        this.undoManager = undoManager;
        this.documentStateHelper = documentStateHelper;
        this.whitelistedFontFaces = whitelistedFontFaces;
    }

    public virtual IEnumerable<string> GetFontFaces()
    {
        // A placeholder's text is not scanned; only its default font counts.
        if (this.shape is IPlaceholder)
        {
            return this.GetPlaceholderFontFaces();
        }

        // Example: raw text uses Arial and Calibri and the resolved name is Arial, giving {Arial,
        // Calibri}. ToList makes the query run once, so Any and the log reuse the same list.
        var result = this.documentStateHelper.GetFontFaces(this.shape.RawText)
            .Union([this.shape.ResolvedFontName])
            .Except(TextStylePlaceholders.PlaceHolderFonts)
            .ToList();
        // An empty list is returned without logging.
        if (!result.Any())
        {
            return result;
        }

        this.Log(result);

        // Whitelisted faces are removed after logging, so the log shows the faces before this
        // filter.
        return result.Except(this.whitelistedFontFaces);
    }

    public virtual void ReplaceFont(string oldFontName, string newFontName)
    {
        var textPart = this.documentStateHelper.ReplaceFontFace(this.shape.Text, oldFontName, newFontName);
        // When the text is unchanged and the font name needs no update, the method returns without
        // opening an undo grouping.
        if (textPart == this.shape.Text && !this.ShouldUpdateShapeFontName(oldFontName))
        {
            return;
        }

        using (var undo = this.undoManager.BeginUndoGrouping(Resources.ReplaceFontTransactionName, null))
        {
            undo.Add(this.shape);
            this.shape.Text = textPart;
            // Text is assigned even when only the font name differs. The font-name check is
            // repeated here to decide whether FontName also changes.
            if (this.ShouldUpdateShapeFontName(oldFontName))
            {
                this.shape.FontName = newFontName;
            }
        }
    }

    /// <summary>
    /// Gets the placeholder font faces that are not whitelisted.
    /// </summary>
    /// <returns>The placeholder font faces that are not whitelisted.</returns>
    private IEnumerable<string> GetPlaceholderFontFaces()
    {
        // A text box reports its default font name; any other shape uses its resolved font name.
        var fontName = this.shape is ITextBoxBase textBox
            ? textBox.GetDefaultFontName() : this.shape.ResolvedFontName;
        // A blank font name or a placeholder font yields an empty sequence.
        if (string.IsNullOrWhiteSpace(fontName) || TextStylePlaceholders.PlaceHolderFonts.Contains(fontName))
        {
            return [];
        }

        // Wrapping the name in an array lets Except apply the whitelist, so a whitelisted name
        // gives an empty result.
        return new[] { fontName }.Except(this.whitelistedFontFaces);
    }

    private bool ShouldUpdateShapeFontName(string oldFontName)
    {
        // This decides whether the FontName property itself should be rewritten.
        if (ThemeFontNames.IsThemeFontName(this.shape.FontName)
            || TextStylePlaceholders.PlaceHolderFonts.Contains(this.shape.FontName))
        {
            // Theme and placeholder font names are indirect references and are left unchanged.
            return false;
        }

        // The comparison uses the resolved name and the string == operator, which is
        // case-sensitive. Example: resolved "Arial" matches old "Arial" but not "arial".
        return this.shape.ResolvedFontName == oldFontName;
    }

    private void Log(IEnumerable<string> fontFaces)
    {
        // When Information logging is disabled, the method returns before building any strings.
        if (!CheckMissingFonts.IsEnabled(LogLevel.Information))
        {
            return;
        }

        var currentShape = this.shape;
        if (currentShape == null)
        {
            return;
        }

        var slide = currentShape.Slide;
        // The template placeholders are filled in order: shape description, slide name,
        // whitelisted faces, then the faces found.
        CheckMissingFonts.LogInformation(
            "ShapeFontSource.GetFontFaces [{ShapeDescription} on {SlideName}] [{WhitelistedFontFaces} are whitelisted] {FontFaces}",
            currentShape.ToString() ?? string.Empty,
            slide.DisplayName ?? string.Empty,
            string.Join(", ", this.whitelistedFontFaces),
            string.Join(", ", fontFaces));
    }
}
