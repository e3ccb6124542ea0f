/*
 * Static helpers around text styles. They decide whether and how a placeholder's default
 * formatting is applied to a text editor's current selection, pick the custom styles a destination
 * lacks, and register master-slide style collections with an undo group.
 * ShouldApplyPlaceholderDefaults returns false when DefaultTextStyle is null, and that is the
 * style ApplyPlaceholderDefaults assigns to the paragraph.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Enums;
using Zaldaren.Media;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.TextStyles;

public static class TextStylesHelper
{
    /// <summary>
    /// Returns false when there is no default style. On a layout slide it also returns false once
    /// the placeholder's plain text differs from its default text. For example, a layout
    /// placeholder edited to read "Agenda" is left alone, while one still showing its default text
    /// qualifies.
    /// </summary>
    public static bool ShouldApplyPlaceholderDefaults(IPlaceholderShape placeholder)
    {
        if (placeholder.DefaultTextStyle == null)
        {
            return false;
        }
        if (placeholder.Slide is IBaseLayout && placeholder.PlainText != placeholder.DefaultText)
        {
            return false;
        }
        return true;
    }

    public static void ApplyPlaceholderDefaults(ITextEditor editor, IPlaceholderShape placeholder)
    {
        // A value is applied only when the placeholder sets it explicitly and it differs from the
        // parent placeholder's explicit value. Equals on boxed values compares by value, and a
        // missing parent (null) never matches, so in that case every non-null explicit value is
        // applied.
        static bool ShouldApplyPlaceholderDefault(object? explicitDefault, object? placeholderExplicitDefault)
        {
            if (explicitDefault == null)
            {
                return false;
            }
            if (explicitDefault.Equals(placeholderExplicitDefault))
            {
                return false;
            }
            return true;
        }
        // Block styles are reset before the default style is assigned, so the selection starts
        // from that style and the explicit overrides below are layered on top of it.
        editor.Control.Document.Selection.Paragraph.ResetStylesOnBlock();
        editor.Control.Document.Selection.Paragraph.Style = placeholder.DefaultTextStyle;
        IExplicitPlaceholderDefaults explicitDefaults = placeholder.Defaults.ExplicitDefaults;
        IExplicitPlaceholderDefaults parentPlaceholderExplicitDefaults = placeholder.ParentPlaceholderExplicitDefaults;
        if (ShouldApplyPlaceholderDefault(explicitDefaults.DefaultFontName, parentPlaceholderExplicitDefaults?.DefaultFontName))
        {
            editor.Control.Document.Selection.Font.Name = explicitDefaults.DefaultFontName;
        }
        if (ShouldApplyPlaceholderDefault(explicitDefaults.DefaultFontSize, parentPlaceholderExplicitDefaults?.DefaultFontSize))
        {
            editor.Control.Document.Selection.Font.Size = explicitDefaults.DefaultFontSize;
        }
        if (ShouldApplyPlaceholderDefault(explicitDefaults.DefaultFontStyle, parentPlaceholderExplicitDefaults?.DefaultFontStyle))
        {
            // Value is read only after the check above found the nullable non-null.
            editor.Control.Document.Selection.Font.SetStyle(explicitDefaults.DefaultFontStyle.Value);
        }
        if (ShouldApplyPlaceholderDefault(explicitDefaults.DefaultCapitalizationType, parentPlaceholderExplicitDefaults?.DefaultCapitalizationType))
        {
            editor.Control.Document.Selection.Font.AllCaps = explicitDefaults.DefaultCapitalizationType == CapitalizationType.AllCaps;
        }
        if (ShouldApplyPlaceholderDefault(explicitDefaults.DefaultForeColor, parentPlaceholderExplicitDefaults?.DefaultForeColor))
        {
            editor.Control.Document.Selection.Font.ForeColor = (TextColor?)explicitDefaults.DefaultForeColor;
        }
        if (ShouldApplyPlaceholderDefault(explicitDefaults.DefaultHorizontalAlign, parentPlaceholderExplicitDefaults?.DefaultHorizontalAlign))
        {
            editor.Control.Document.Selection.Paragraph.Alignment = explicitDefaults.DefaultHorizontalAlign.Value.ToTextAlign();
        }
        if (ShouldApplyPlaceholderDefault(explicitDefaults.DefaultTextDirection, parentPlaceholderExplicitDefaults?.DefaultTextDirection))
        {
            editor.Control.TextDirection = explicitDefaults.DefaultTextDirection.Value;
        }
        if (ShouldApplyPlaceholderDefault(explicitDefaults.DefaultLineSpacing, parentPlaceholderExplicitDefaults?.DefaultLineSpacing))
        {
            editor.Control.Document.Selection.Paragraph.LineSpacing = explicitDefaults.DefaultLineSpacing;
        }
        if (ShouldApplyPlaceholderDefault(explicitDefaults.DefaultLineSpacingRule, parentPlaceholderExplicitDefaults?.DefaultLineSpacingRule))
        {
            editor.Control.Document.Selection.Paragraph.LineSpacingRule = explicitDefaults.DefaultLineSpacingRule;
        }
        if (ShouldApplyPlaceholderDefault(explicitDefaults.DefaultFirstLineMargin, parentPlaceholderExplicitDefaults?.DefaultFirstLineMargin))
        {
            // The margin is cast to int, which drops any fractional part; for example, 12.7
            // becomes 12.
            editor.Control.Document.Selection.Paragraph.FirstLineIndent = (int)explicitDefaults.DefaultFirstLineMargin.Value;
        }
        if (ShouldApplyPlaceholderDefault(explicitDefaults.DefaultLeadingMargin, parentPlaceholderExplicitDefaults?.DefaultLeadingMargin))
        {
            editor.Control.Document.Selection.Paragraph.LeftIndent = (int)explicitDefaults.DefaultLeadingMargin.Value;
        }
        if (ShouldApplyPlaceholderDefault(explicitDefaults.DefaultSpacingBefore, parentPlaceholderExplicitDefaults?.DefaultSpacingBefore))
        {
            editor.Control.Document.Selection.Paragraph.SpaceBefore = explicitDefaults.DefaultSpacingBefore;
        }
        if (ShouldApplyPlaceholderDefault(explicitDefaults.DefaultSpacingAfter, parentPlaceholderExplicitDefaults?.DefaultSpacingAfter))
        {
            editor.Control.Document.Selection.Paragraph.SpaceAfter = explicitDefaults.DefaultSpacingAfter;
        }
    }

    /// <summary>
    /// Returns clones of the custom source styles whose display name, compared case-insensitively,
    /// matches no custom style in the destination; a null source yields an empty sequence. For
    /// example, a source custom "Quote" is skipped when the destination has a custom "QUOTE", but
    /// kept if the destination's "Quote" is not custom. The result is lazy, so
    /// destinationTextStyles is enumerated once per source style during iteration and must not be
    /// null.
    /// </summary>
    public static IEnumerable<ITextStyle> GetMissingTextStyles(IEnumerable<ITextStyle> sourceTextStyles, IEnumerable<ITextStyle> destinationTextStyles)
    {
        IEnumerable<ITextStyle> enumerable = sourceTextStyles;
        if (enumerable == null)
        {
            return Enumerable.Empty<ITextStyle>();
        }
        return enumerable.Where((ITextStyle textStyle) => textStyle.Type.IsCustom()).Where((ITextStyle sourceTextStyle) => !destinationTextStyles.Any((ITextStyle destinationTextStyle) => destinationTextStyle.Type.IsCustom() && destinationTextStyle.DisplayName.Equals(sourceTextStyle.DisplayName, StringComparison.OrdinalIgnoreCase))).Select((ITextStyle style) => (ITextStyle)((ICloneable)style).Clone());
    }

    /// <summary>
    /// Adds the text-style collection of each master slide in the default theme whose role is
    /// exactly "Content" to the undo group; other masters are not added.
    /// </summary>
    public static void AddAllTextStylesToUndoGroup(IProject project, IUndoGroup undoGroup)
    {
        foreach (IMasterSlide item in project.DefaultTheme.MasterSlides.Where((IMasterSlide masterSlide) => ((IHasRole)masterSlide).Role == "Content"))
        {
            undoGroup.Add(((ISlideBase)item).TextStyles);
        }
    }
}
