/*
 * Overwrites a text style with the formatting at the start of the current selection and then
 * reapplies that style to the selection and to the placeholders that default to it. The ribbon
 * calls Update to set the tooltip and enable the command only for a consistent selection.
 * Executing tracks analytics, opens one undo group and runs UpdateStyle inside a progress dialog.
 * UpdateStyle records the style for undo and either copies span properties only, for hyperlink
 * styles, or copies block and span properties and applies them. The static helpers are also used
 * by other commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Core;
using Zaldaren.Design.Properties;
using Zaldaren.Design.TextStyles;
using Zaldaren.Design.TextStyles.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using static Zaldaren.Instances;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text.Xml;
using Zaldaren.Undo;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class UpdateTextStyleCommand : BaseCommand, ITextStylesMenuCommand
{

    private string toolTip;

    public override string Text => Resources.UpdateStyleFromSelection;

    public override string ToolTipTitle => toolTip;


    /// <summary>
    /// The command is enabled only when the selection is consistent, because the style is built
    /// from a single formatting state.
    /// </summary>
    public void Update(ITextStyle textStyle, bool consistentSelection)
    {
        toolTip = string.Format(Resources.UpdateTextStyleTooltip, textStyle.DisplayName);
        Enabled = consistentSelection;


    }

    protected override void OnExecute(params object[] values)

    {
        // The style is read from the second value, so callers must pass at least two values.
        var textStyle = (ITextStyle)values[1];

        Zaldaren.Instances.Analytics.Track("text-style-updated", new Dictionary<string, object>

        {
            { "text-styles-style-level", textStyle.Level.ToString() },
            { "text-styles-style-type", textStyle.Type.ToString() },
            { "text-styles-master-guid", ProjectProvider.CurrentSlide.MasterSlide.Guid.ToString() }
        });


        using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.UpdateTextStyleCommandTransactionName))

        {
            // The update runs inside the progress dialog, which receives the undo group and the
            // UpdateStyle callback; the ribbon is notified only after the dialog closes.
            using (var progressDialog = new TextStylesProgressDialog(new TextStylesStyleChangedOperation(textStyle, undoGroup, UpdateStyle))) progressDialog.ShowDialog();

            RibbonTextStylesCommand.NotifyStyleChanged();
        }
    }

    /// <summary>
    /// The style is added to the undo group before any property changes so undo can restore it.
    /// </summary>
    private void UpdateStyle(ITextStyle textStyle, IUndoGroup undoGroup)


    {
        undoGroup.Add(textStyle);

        UpdateFromFormatterContext(textStyle, undoGroup);
    }

    /// <summary>
    /// Walks up the placeholder chain through recursion. Each level whose default style equals the
    /// given reference has its text reset to that style and its defaults reset. A null placeholder
    /// ends the walk.
    /// </summary>
    private static void UpdatePlaceholder(Shapes.IPlaceholder placeholder, ITextStyleRef styleRef, IUndoGroup undoGroup)
    {
        if (placeholder == null)
            return;

        // Placeholders whose default is another style are skipped, but their parent placeholder is
        // still visited.
        if (styleRef.Equals(placeholder.Defaults.DefaultTextStyle))
        {
            var shape = (IShape)placeholder;

            undoGroup.Add(shape);

            using (var editor = new TextEditor())
            {
                editor.LoadRtfOrState(placeholder.Text);
                editor.Control.SelectAll();

                editor.Control.Document.Selection.Paragraph.ResetStylesOnBlock();
                // Block resets remove local paragraph styling before the style is set, so the text
                // takes the style's values.
                editor.Control.Document.Selection.Paragraph.Style = styleRef;
                shape.Text = editor.Control.Document.State;
            }

            // The defaults are reset first and the style reference is written afterwards, so the
            // reset does not clear the new reference.
            placeholder.Defaults.Reset();
            placeholder.DefaultTextStyle = styleRef;
            placeholder.Appearance.DefaultTextStyle = styleRef;
        }

        UpdatePlaceholder(placeholder.Placeholder, styleRef, undoGroup);
    }

    protected override void OnUpdate()
    {
    }

    /// <summary>
    /// Copies the paragraph and span formatting at the selection start into the style.
    /// </summary>
    internal static void ApplyFormatterContextToTextStyle(ITextStyle textStyle)
    {
        var blockStyle = textStyle.BlockStyle;
        var isList = SelectionStartFormatterContext.Bullet || SelectionStartFormatterContext.Numbered;

        // For bulleted or numbered selections the margins are cleared to null instead of copied.
        blockStyle.FirstLineMargin = isList
            ? null
            : SelectionStartFormatterContext.FirstLineMargin?.Map(value => (float)value);
        blockStyle.IndentLevel = SelectionStartFormatterContext.IndentLevel;
        blockStyle.Justification = SelectionStartFormatterContext.TextAlign;
        blockStyle.LeadingMargin = isList
            ? null
            : SelectionStartFormatterContext.LeadingMargin?.Map(value => (float)value);
        blockStyle.LineSpacing = SelectionStartFormatterContext.LineSpacing;
        blockStyle.LineSpacingRule = SelectionStartFormatterContext.LineSpacingRule;
        blockStyle.SpacingAfter = SelectionStartFormatterContext.SpaceAfter;
        blockStyle.SpacingBefore = SelectionStartFormatterContext.SpaceBefore;

        UpdateBaseSpanStyleFromFormatterContext(blockStyle.BaseSpanStyle, true);
    }

    /// <summary>
    /// Makes the style current in the formatter context, resets the selection's blocks and spans to
    /// it, and optionally refreshes the placeholders of the selected shapes, before committing the
    /// slide view.
    /// </summary>
    internal static void ApplyTextStyle(ITextStyle textStyle, IUndoGroup undoGroup, bool updatePlaceholders = true)
    {
        FormatterContext.TextStyle = textStyle;
        FormatterContext.ResetBlockAndSpansMatchingSelection();

        if (updatePlaceholders)
        {
            foreach (var shape in FormatterContext.Shapes.Where(shape => shape.Placeholder != null))
            {
                UpdatePlaceholder(shape.Placeholder, new TextStyleRef(textStyle.UniqueKey), undoGroup);
            }
        }

        SlideView.Commit(true, true);
    }

    /// <summary>
    /// Hyperlink styles take span properties only, without font and without being reapplied to the
    /// selection; other styles take block and span properties and are then applied.
    /// </summary>
    private static void UpdateFromFormatterContext(ITextStyle textStyle, IUndoGroup undoGroup)
    {
        if (textStyle.IsHyperlinkStyle)
        {
            UpdateHyperlinkFromFormatterContext(textStyle);
            return;
        }

        ApplyFormatterContextToTextStyle(textStyle);

        textStyle.SetModified();

        ApplyTextStyle(textStyle, undoGroup, true);
    }

    private static void UpdateBaseSpanStyleFromFormatterContext(ITextStyleSpanStyle spanStyle, bool includeFont)
    {
        var color = SelectionStartFormatterContext.BackColor;
        // A transparent color with no theme type is stored as an empty theme color rather than
        // kept.
        color = color is { ThemeColorType: ThemeColorType.None, A: 0 } ? ThemeColor.Empty : color;

        spanStyle.BackgroundColor = color ??= null;
        // Any capitalization other than the three listed values maps to null.
        spanStyle.DisplayCase = SelectionStartFormatterContext.CapitalizationType switch
        {
            CapitalizationType.AllCaps => TextCase.Upper,
            CapitalizationType.SmallCaps => TextCase.SmallCaps,
            CapitalizationType.None => TextCase.AsIs,
            _ => null
        };
        // Subscript wins when both subscript and superscript are set.
        spanStyle.Elevation = SelectionStartFormatterContext.Subscript == true ? Enums.Elevation.Subscript : SelectionStartFormatterContext.Superscript == true ? Enums.Elevation.Superscript : Enums.Elevation.Normal;
        spanStyle.FontIsBold = SelectionStartFormatterContext.Bold;
        spanStyle.FontIsItalic = SelectionStartFormatterContext.Italic;
        spanStyle.FontIsStrikeout = SelectionStartFormatterContext.StrikeOut;
        spanStyle.FontIsUnderline = SelectionStartFormatterContext.Underline;
        color = SelectionStartFormatterContext.ForeColor;
        spanStyle.ForegroundColor = color ??= null;
        spanStyle.Spacing = SelectionStartFormatterContext.CharacterSpacing;

        // When includeFont is false the style keeps its existing font family and size.
        if (!includeFont) {
            return ;
	    }    

		// Font names are stored as theme placeholders when they map to one, so the style follows
		// theme font changes.
		spanStyle.FontFamily = ProjectProvider.CurrentThemeFonts.MapFontNameToPlaceholder(SelectionStartFormatterContext.FontName);
        spanStyle.FontSize = SelectionStartFormatterContext.FontSize;
    }


    private static void UpdateHyperlinkFromFormatterContext(ITextStyle textStyle)
    {
        UpdateBaseSpanStyleFromFormatterContext(textStyle.BlockStyle.BaseSpanStyle, false);

        textStyle.SetModified();

        // Span formatting is reset only when the selection start has a link ID that is neither
        // null nor empty.
        if (SelectionStartFormatterContext.LinkId != null && SelectionStartFormatterContext.LinkId != Guid.Empty)
        {
            FormatterContext.ResetSpanFormatting(true);
        }

        SlideView.Commit(true, true);
    }
}
