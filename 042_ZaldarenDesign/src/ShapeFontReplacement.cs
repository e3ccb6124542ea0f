/*
 * Replaces a font name on a shape in two phases: a CanReplaceShapeFont overload computes the
 * replaced raw text and whether defaults must change without touching the shape, then the
 * ApplyShapeFontReplace overload with the same scope writes those results. Both phases resolve the
 * same target: a text box that is a layout placeholder without its own explicit default font is
 * redirected to its Placeholder under project-wide scope, while single-usage scope keeps the shape
 * itself. The overloads without a scope use ProjectWide. Setting a text box default rewrites its
 * text state through a TextEditor with a theme-mapped font, then sets placeholder and appearance
 * defaults. AddShapesToUndoGroup registers the shape and any distinct target, and
 * ShapeUsesResolvedFont matches stored, resolved and theme-mapped names case-insensitively.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model.Text;
using Zaldaren.Text;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

using Zaldaren.Model;
namespace Zaldaren.Design;

/// <summary>
/// Helpers for replacing a font name on a shape, including the workaround for explicit per-shape
/// default font names that would otherwise shadow the new theme font.
/// </summary>
public static class ShapeFontReplacement
{
    /// <summary>
    /// Determines whether a font replacement can be applied to a shape and generates the replaced RTF text.
    /// </summary>
    public static bool CanReplaceShapeFont(IShape shape, IDocumentStateHelper documentStateHelper, string oldFontName,
        string newFontName, out string replacedRawText, out bool shouldUpdateDefaultFontName)
    {
        // The target shape is discarded here; scope becomes ProjectWide through the next overload.
        return CanReplaceShapeFont(shape, documentStateHelper, oldFontName, newFontName, out replacedRawText,
            out shouldUpdateDefaultFontName, out _);
    }

    /// <summary>
    /// Determines whether a font replacement can be applied to a shape and generates the replaced RTF text.
    /// </summary>
    public static bool CanReplaceShapeFont(IShape shape, IDocumentStateHelper documentStateHelper, string oldFontName,
        string newFontName, out string replacedRawText, out bool shouldUpdateDefaultFontName, out IShape targetShape)
    {
        // Callers without a scope get ProjectWide, which may redirect a layout placeholder text
        // box to its Placeholder.
        return CanReplaceShapeFont(shape, documentStateHelper, oldFontName, newFontName,
            ShapeFontReplaceScope.ProjectWide, out replacedRawText, out shouldUpdateDefaultFontName, out targetShape);
    }

    /// <summary>
    /// Determines whether a font replacement can be applied to a shape and generates the replaced RTF text.
    /// </summary>
    public static bool CanReplaceShapeFont(IShape shape, IDocumentStateHelper documentStateHelper, string oldFontName,
        string newFontName, ShapeFontReplaceScope scope, out string replacedRawText, out bool shouldUpdateDefaultFontName,
        out IShape targetShape)
    {
        // The target is resolved first so the text read and replaced is the target's, which can
        // differ from the passed shape.
        targetShape = ResolveFontReplaceTarget(shape, scope);
        var rawText = targetShape.RawText;

        // Names equal ignoring case, such as "Arial" and "arial", mean nothing to replace; the out
        // values echo the unchanged text so a caller can still pass them to ApplyShapeFontReplace
        // harmlessly.
        if (string.Equals(oldFontName, newFontName, StringComparison.OrdinalIgnoreCase))
        {
            replacedRawText = rawText;
            shouldUpdateDefaultFontName = false;
            return false;
        }

        // The two calls differ only in the extra true argument, chosen when the old name is a
        // placeholder name.
        replacedRawText = oldFontName.IsPlaceholder()
            ? documentStateHelper.ReplaceFontFace(rawText, oldFontName, newFontName, true)
            : documentStateHelper.ReplaceFontFace(rawText, oldFontName, newFontName);

        // The decision looks at both the passed shape and the target, since either may currently
        // use the old font.
        shouldUpdateDefaultFontName = ShouldUpdateDefaultFontName(shape, targetShape, oldFontName, scope);

        // True when the text would change or defaults need updating; the caller should then apply
        // with the same scope, because Apply resolves the target again.
        return replacedRawText != rawText || shouldUpdateDefaultFontName;
    }

    /// <summary>
    /// Applies text and default font name changes produced by <see cref="CanReplaceShapeFont(IShape, IDocumentStateHelper, string, string, out string, out bool)"/>.
    /// </summary>
    public static void ApplyShapeFontReplace(IShape shape, string replacedRawText, bool shouldUpdateDefaultFontName,
        string newFontName)
    {
        ApplyShapeFontReplace(shape, replacedRawText, shouldUpdateDefaultFontName, newFontName, out _);
    }

    /// <summary>
    /// Applies text and default font name changes produced by <see cref="CanReplaceShapeFont(IShape, IDocumentStateHelper, string, string, out string, out bool, out IShape)"/>.
    /// </summary>
    public static void ApplyShapeFontReplace(IShape shape, string replacedRawText, bool shouldUpdateDefaultFontName,
        string newFontName, out IShape targetShape)
    {
        ApplyShapeFontReplace(shape, replacedRawText, shouldUpdateDefaultFontName, newFontName,
            ShapeFontReplaceScope.ProjectWide, out targetShape);
    }

    /// <summary>
    /// Applies text and default font name changes produced by <see cref="CanReplaceShapeFont(IShape, IDocumentStateHelper, string, string, ShapeFontReplaceScope, out string, out bool, out IShape)"/>.
    /// </summary>
    public static void ApplyShapeFontReplace(IShape shape, string replacedRawText, bool shouldUpdateDefaultFontName,
        string newFontName, ShapeFontReplaceScope scope, out IShape targetShape)
    {
        // Re-resolved with the given scope; a scope different from the one passed to
        // CanReplaceShapeFont could write replacedRawText into a different shape.
        targetShape = ResolveFontReplaceTarget(shape, scope);

        // Text is assigned only when it differs from the target's current raw text.
        var textChanged = replacedRawText != targetShape.RawText;
        if (textChanged)
        {
            targetShape.Text = replacedRawText;
        }

        // Text may already have been written even when defaults are left alone.
        if (!shouldUpdateDefaultFontName)
        {
            return;
        }

        if (targetShape is ITextBoxBase textBox)
        {
            // For a single-usage change whose text was already rewritten, only the default names
            // are set, skipping the whole-text document-state rewrite below.
            if (scope == ShapeFontReplaceScope.SingleUsage && textChanged)
            {
                ApplyFontNameDefaults(targetShape, newFontName);
                return;
            }

            // Otherwise the text is rewritten with the theme-mapped font and the defaults receive
            // the mapped name, not the raw newFontName.
            ApplyFontNameToTextBox(targetShape, textBox, newFontName);
            return;
        }

        // Non-text-box placeholders get both the placeholder and appearance defaults set to the
        // raw name.
        if (targetShape is IPlaceholder)
        {
            ApplyFontNameDefaults(targetShape, newFontName);
            return;
        }

        // Any other shape only gets its appearance default; a null Appearance leaves the shape
        // without a default change.
        var appearance = targetShape.Appearance;
        if (appearance == null)
        {
            return;
        }

        appearance.DefaultFontName = newFontName;
    }

    internal static IShape ResolveFontReplaceTarget(IShape shape)
    {
        return ResolveFontReplaceTarget(shape, ShapeFontReplaceScope.ProjectWide);
    }

    internal static IShape ResolveFontReplaceTarget(IShape shape, ShapeFontReplaceScope scope)
    {
        // Only text boxes can be redirected; every other shape is its own target.
        return shape is ITextBoxBase ? GetFontDefaultTarget(shape, scope) : shape;
    }

    /// <summary>
    /// Adds the shape and, when needed, its layout placeholder target to an undo group.
    /// </summary>
    public static void AddShapesToUndoGroup(IUndoGroup undoGroup, IShape shape, ShapeFontReplaceScope scope)
    {
        undoGroup.Add(shape);

        IShape target = ResolveFontReplaceTarget(shape, scope);
        // The target is added only when it is a different object, so a shape is not added twice.
        if (!ReferenceEquals(shape, target))
        {
            undoGroup.Add(target);
        }
    }

    internal static IShape GetFontDefaultTarget(IShape shape)
    {
        return GetFontDefaultTarget(shape, ShapeFontReplaceScope.ProjectWide);
    }

    internal static IShape GetFontDefaultTarget(IShape shape, ShapeFontReplaceScope scope)
    {
        // Redirection needs all three: a placeholder shape, a layout placeholder, and no explicit
        // default font of its own that differs from its parent's; failing any returns the shape.
        if (shape is IPlaceholderShape placeholderShape
            && placeholderShape is IPlaceholderBaseProperties { IsLayoutPlaceholder: true }
            && !HasLayoutExplicitDefaultFont(placeholderShape))
        {
            // Single usage keeps the change on this shape even when it would otherwise be
            // redirected.
            if (scope == ShapeFontReplaceScope.SingleUsage)
            {
                return shape;
            }

            // If Placeholder is not an IShape, the method falls through and returns the shape
            // itself.
            if (shape.Placeholder is IShape placeholderTarget)
            {
                return placeholderTarget;
            }
        }

        return shape;
    }

    private static void ApplyFontNameToTextBox(IShape shape, ITextBoxBase textBox, string newFontName)
    {
        // A null or empty name leaves text and defaults untouched.
        if (string.IsNullOrEmpty(newFontName))
        {
            return;
        }

        // Master-slide theme fonts are preferred, with the project's current theme fonts as
        // fallback; with neither, no mapping is possible, so only the raw name is stored as
        // defaults.
        var themeFonts = GetThemeFonts(shape) ?? ProjectProvider.CurrentThemeFonts;

        if (themeFonts == null)
        {
            ApplyFontNameDefaults(shape, newFontName);
            return;
        }

        // The name is mapped twice, first by the text box and then by the theme fonts; the result
        // is used for both the text and the defaults.
        var mappedFontName = themeFonts.MapFontNameToPlaceholder(textBox.MapFontNameToPlaceholder(newFontName));

        // Formatters supply EditText, other shapes their Text; the shape is written only when the
        // result differs ordinally.
        var currentText = shape is ITextFormatter formatter ? formatter.EditText : shape.Text;
        var newText = ApplyFontNameToDocumentState(textBox, currentText, mappedFontName);

        if (!string.Equals(currentText, newText, StringComparison.Ordinal))
        {
            shape.Text = newText;
        }

        ApplyFontNameDefaults(shape, mappedFontName);
    }

    /// <summary>
    /// Updates the document state with a mapped font name without modifying shape appearance.
    /// </summary>
    public static string ApplyFontNameToDocumentState(IShape shape, ITextBoxBase textBox, string text, string newFontName)
    {
        // Returns the input text unchanged when there is no name or no theme fonts, so callers can
        // always use the result.
        if (string.IsNullOrEmpty(newFontName))
        {
            return text;
        }

        var themeFonts = GetThemeFonts(shape) ?? ProjectProvider.CurrentThemeFonts;
        if (themeFonts == null)
        {
            return text;
        }

        string mappedFontName = themeFonts.MapFontNameToPlaceholder(textBox.MapFontNameToPlaceholder(newFontName));
        return ApplyFontNameToDocumentState(textBox, text, mappedFontName);
    }

    /// <summary>
    /// Loads the text into a TextEditor built from the text box's format, theme and default font,
    /// then applies the font to the entire text.
    /// </summary>
    private static string ApplyFontNameToDocumentState(ITextBoxBase textBox, string text, string mappedDocumentFontName)
    {
        if (string.IsNullOrEmpty(mappedDocumentFontName))
        {
            return text;
        }

        var baseFormat = new TextBaseFormat(textBox as ITextBaseFormat, textBox.DrawingTheme, textBox.GetDefaultFontName());

        using var editor = new TextEditor(baseFormat);
        editor.LoadRtfOrState(text, new TextStyleFactory(textBox.Slide), textBox.ThemeTextStyleFactory);
        // Scale is set before the text length is measured and the range taken.
        editor.Control.Document.Scale = GetDocumentScaleFactor(textBox);

        // An empty document returns the original text rather than the editor's state.
        if (editor.Control.Document.GetTextLength() == 0)
        {
            return text;
        }

        // Placeholders use an explicit range spanning the full length; other text boxes select all
        // and take the selection, so both cover the whole text.
        var selection = textBox is IPlaceholder ? editor.Control.Document.GetRange(0, editor.Control.Document.GetTextLength()) : editor.Control.Document.Selection;

        if (textBox is not IPlaceholder)
        {
            editor.Control.SelectAll();
            selection = editor.Control.Document.Selection;
        }

        selection.Font.Name = mappedDocumentFontName;
        // The editor's State is returned, not the input format, whichever form LoadRtfOrState
        // read.
        return editor.Control.Document.State;
    }

    private static void ApplyFontNameDefaults(IShape shape, string fontName)
    {
        // There is no return after the placeholder default, so a placeholder with an Appearance
        // gets both defaults set.
        if (shape is IPlaceholder placeholder)
        {
            placeholder.DefaultFontName = fontName;
        }

        var appearance = shape.Appearance;
        if (appearance == null)
        {
            return;
        }

        appearance.DefaultFontName = fontName;
    }

    private static float GetDocumentScaleFactor(ITextBoxBase textBox)
    {
        float documentScaleFactor = textBox.DocumentScaleFactor;
        // A zero or negative factor, such as 0 or -1, becomes 1.0.
        return documentScaleFactor > 0f ? documentScaleFactor : 1.0f;
    }

    private static IThemeFonts GetThemeFonts(IShape shape)
    {
        // A master slide uses its own fonts, a slide uses its master's fonts, and a null shape or
        // any other slide yields null.
        if (shape?.Slide is IMasterSlide masterSlide)
        {
            return masterSlide.Fonts;
        }

        if (shape?.Slide is ISlide slide && slide.MasterSlide != null)
        {
            return slide.MasterSlide.Fonts;
        }

        return null;
    }

    /// <summary>
    /// Determines whether a layout placeholder has an explicit default font that is not just inherited
    /// from its layout or master parent.
    /// </summary>
    private static bool HasLayoutExplicitDefaultFont(IPlaceholderShape placeholderShape)
    {
        IExplicitPlaceholderDefaults currentDefaults = placeholderShape.Defaults?.ExplicitDefaults;
        IExplicitPlaceholderDefaults parentDefaults = placeholderShape.ParentPlaceholderExplicitDefaults;

        // No name of its own means nothing is explicit.
        if (string.IsNullOrEmpty(currentDefaults?.DefaultFontName))
        {
            return false;
        }

        // A name equal to the parent's ignoring case, such as "Calibri" and "calibri", counts as
        // inherited; with no parent defaults any non-empty name is explicit.
        return !string.Equals(currentDefaults.DefaultFontName, parentDefaults?.DefaultFontName, StringComparison.OrdinalIgnoreCase);
    }

    private static bool ShouldUpdateDefaultFontName(IShape shape, IShape targetShape, string oldFontName,
        ShapeFontReplaceScope scope)
    {
        // Under project-wide scope, a target whose font name is a theme font name never needs its
        // defaults updated.
        if (scope == ShapeFontReplaceScope.ProjectWide && ((IShapeItem)targetShape).FontName.IsThemeFontName())
        {
            return false;
        }

        // Either the passed shape or the target using the old font is enough.
        return ShapeUsesResolvedFont(shape, oldFontName) || ShapeUsesResolvedFont(targetShape, oldFontName);
    }

    /// <summary>
    /// Determines whether a shape currently resolves to the specified font name.
    /// </summary>
    public static bool ShapeUsesResolvedFont(IShape shape, string fontName)
    {
        if (string.IsNullOrEmpty(fontName))
        {
            return false;
        }

        bool isPlaceholder = fontName.IsPlaceholder();
        // Plain font names are checked only against stored names; placeholder and theme font names
        // also go through resolved and mapped comparisons.
        if (!isPlaceholder && !fontName.IsThemeFontName())
        {
            return ShapeUsesStoredFontName(shape, fontName);
        }

        // The resolved font name matching outright settles it before any candidate is examined.
        if (string.Equals(((IShapeItem)shape).ResolvedFontName, fontName, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        if (shape is not ITextBoxBase textBox)
        {
            return string.Equals(((IShapeItem)shape).FontName, fontName, StringComparison.OrdinalIgnoreCase);
        }

        IThemeFonts themeFonts = GetThemeFonts(shape) ?? ProjectProvider.CurrentThemeFonts;
        // Candidates come in order: the shape's FontName, the text box default, then any explicit
        // placeholder default; empty ones are skipped.
        foreach (string candidate in GetFontNameCandidates(textBox, shape))
        {
            if (string.IsNullOrEmpty(candidate))
            {
                continue;
            }

            if (string.Equals(candidate, fontName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // Each candidate is mapped by the text box and then by the theme fonts; without theme
            // fonts the result is null and no mapped comparison matches.
            string mappedFontName = themeFonts?.MapPlaceholderToFontName(textBox.MapPlaceholderToFontName(candidate, false), false);
            if (mappedFontName != null && string.Equals(mappedFontName, fontName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // A mapped name that is still a theme font name is compared again after
            // CreateFontNameWithoutTheme strips the theme part.
            if (mappedFontName.IsThemeFontName())
            {
                mappedFontName = ThemeFontNames.CreateFontNameWithoutTheme(mappedFontName);
                if (string.Equals(mappedFontName, fontName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
        }

        return false;
    }

    private static bool ShapeUsesStoredFontName(IShape shape, string fontName)
    {
        if (shape is not ITextBoxBase textBox)
        {
            return string.Equals(((IShapeItem)shape).FontName, fontName, StringComparison.OrdinalIgnoreCase);
        }

        // Stored candidates are compared ignoring case.
        return GetFontNameCandidates(textBox, shape).Contains(fontName, StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Gets the stored font name candidates for a text box.
    /// </summary>
    private static IEnumerable<string> GetFontNameCandidates(ITextBoxBase textBox, IShape shape)
    {
        // Values are yielded lazily, so callers that stop at the first match skip reading later
        // candidates.
        yield return ((IShapeItem)shape).FontName;
        yield return textBox.GetDefaultFontName();

        if (shape is IPlaceholderShape placeholderShape)
        {
            yield return placeholderShape.Defaults?.ExplicitDefaults?.DefaultFontName;
        }
    }
}
