/*
 * Builds the drop-down of the text styles button each time it opens. The drop-down holds the
 * built-in styles, the custom styles followed by an add command, and then either a hyperlink style
 * entry or, while notes are being edited, a section of commands that apply the Normal style to
 * notes. A style entry is marked as selected when its key matches the style at the cursor. It is
 * marked as modified when the formatting at the selection start differs from the style, with an
 * extra flag when a differing value equals the selected shape's placeholder value. Generated
 * entries are tracked so they can be disposed on each rebuild, while the fixed menus from the
 * constructor are reused.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon.TextStyles;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.TextStyles;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Player;
using Zaldaren.Ribbon;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles
{
    using Resources = Zaldaren.Design.Properties.Resources;

    internal sealed partial class RibbonTextStylesPopup : RibbonPopup
    {
        /// <summary>
        /// These containers are created once; PopulateMenu only clears and refills them.
        /// </summary>
        private readonly RibbonMenu builtInStylesMenu;
        private readonly RibbonMenu customStylesMenu;
        private readonly RibbonMenu notesStylesMenu;
        private readonly RibbonMenu notesStylesSubMenu;
        private readonly RibbonMenu notesStylesKeepFormattingSubMenu;
        private readonly RibbonPopupHeading notesStylesHeading;

        /// <summary>
        /// Holds every item PopulateMenu creates, so DisposeItems can release them before the next
        /// rebuild.
        /// </summary>
        private readonly List<RibbonMenuItem> stylesMenuItems = [];

        public RibbonTextStylesPopup()
        {
            Items.Add(new RibbonPopupHeading(Resources.BuiltIn));
            builtInStylesMenu = new RibbonMenu();
            Items.Add(builtInStylesMenu);

            Items.Add(new RibbonPopupHeading(Resources.Custom));
            customStylesMenu = new RibbonMenu();
            Items.Add(customStylesMenu);

            // The notes heading and menu are added here, but PopulateMenu removes them and adds
            // them back depending on whether notes are being edited.
            notesStylesHeading = new RibbonPopupHeading(Resources.SlideNotes);
            Items.Add(notesStylesHeading);
            notesStylesMenu = new RibbonMenu();
            Items.Add(notesStylesMenu);

            var notesMenu = new RibbonMenuItem(Resources.ApplyNormalToNotes);
            notesStylesMenu.Items.Add(notesMenu);
            notesStylesSubMenu = new RibbonMenu();
            notesMenu.Items.Add(notesStylesSubMenu);
            // These command items are built once here and are not tracked in stylesMenuItems, so
            // rebuilds leave them in place.
            notesStylesSubMenu.Items.Add(new RibbonMenuItem(Command.GetCommand<UpdateNotesTextStylesCommand>()));
            notesStylesSubMenu.Items.Add(new RibbonMenuItem(Command.GetCommand<UpdateNotesTextStylesAllSlidesCommand>()));

            var notesMenuKeepFormatting = new RibbonMenuItem(Resources.ApplyNormalToNotesKeepFormatting);
            notesStylesMenu.Items.Add(notesMenuKeepFormatting);
            notesStylesKeepFormattingSubMenu = new RibbonMenu();
            notesMenuKeepFormatting.Items.Add(notesStylesKeepFormattingSubMenu);
            notesStylesKeepFormattingSubMenu.Items.Add(new RibbonMenuItem(Command.GetCommand<UpdateNotesKeepFormattingTextStylesCommand>()));
            notesStylesKeepFormattingSubMenu.Items.Add(new RibbonMenuItem(Command.GetCommand<UpdateNotesKeepFormattingTextStylesAllSlidesCommand>()));
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposing)
                return;

            DisposeItems();
            builtInStylesMenu.Dispose();
            customStylesMenu?.Dispose();
            notesStylesMenu?.Dispose();
            notesStylesSubMenu?.Dispose();
            notesStylesHeading?.Dispose();
            notesStylesKeepFormattingSubMenu?.Dispose();
        }

        /// <summary>
        /// Both colours stay null when the project has no player data. Otherwise the foreground
        /// comes from the player's default HTML colour. A background is supplied only for themes
        /// other than Light, and a missing theme kind counts as the enum's default value.
        /// </summary>
        public static void GetDefaultNotesColors(out Color? defaultNotesForeColor, out Color? defaultNotesBackColor)
        {
            defaultNotesForeColor = null;
            defaultNotesBackColor = null;
            IPlayerData playerData = ProjectProvider.Current?.PlayerData;
            if (playerData is null)
                return;

            defaultNotesForeColor = ColorTranslator.FromHtml(playerData.DefaultHtmlForeColor);
            if (playerData.ThemeKind.GetValueOrDefault() != PlayerThemeKind.Light)
                defaultNotesBackColor = new PlayerBackgroundColorService(ProjectProvider.Current).NotesPanelColor;
        }

        private void DisposeItems()
        {
            foreach (RibbonMenuItem menuItem in stylesMenuItems)
                menuItem.Dispose();
            stylesMenuItems.Clear();
        }

        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            // The menu is rebuilt before each opening, so the style list and the selection marks
            // are current.
            PopulateMenu();
            base.OnBeforePopup(e);
        }

        private void PopulateMenu()
        {
            builtInStylesMenu.Items.Clear();
            customStylesMenu?.Items.Clear();
            // The notes section is removed here and appended again at the end only when notes are
            // being edited, which keeps it after the style menus.
            if (Items.Contains(notesStylesHeading))
            {
                Items.Remove(notesStylesHeading);
                Items.Remove(notesStylesMenu);
            }

            // Items from the previous opening are disposed only after the menus no longer hold
            // them.
            DisposeItems();
            // A stage override replaces the project's text styles, and notes editing replaces
            // either of them with the notes styles.
            ITextStyles textStyles = BaseCommand.SlideView.Stage.TextStylesOverride ?? ProjectProvider.CurrentTextStyles;

            bool editingNotes = FormatterContext.EditingNotes;
            Color? defaultNotesForeColor = null;
            Color? defaultNotesBackColor = null;

            if (editingNotes)
            {
                textStyles = ProjectProvider.CurrentNotesTextStyles;
                GetDefaultNotesColors(out defaultNotesForeColor, out defaultNotesBackColor);
            }

            // The hyperlink style is left out of this list because it gets its own entry below
            // when notes are not being edited.
            foreach (ITextStyle textStyle in textStyles.Where(textStyle => !textStyle.IsHyperlinkStyle && !textStyle.Type.IsCustom()))
                CreateMenuItem(textStyle, builtInStylesMenu, defaultNotesForeColor, defaultNotesBackColor);

            foreach (ITextStyle textStyle in textStyles.Where(textStyle => textStyle.Type.IsCustom()))
                CreateMenuItem(textStyle, customStylesMenu, defaultNotesForeColor, defaultNotesBackColor);

            var addCommand = new RibbonMenuItem(Command.GetCommand<AddTextStyleCommand>());
            // Only the top and bottom padding change, to 5, which separates the add command from
            // the styles above it.
            addCommand.Padding = new WidgetEdges(addCommand.Padding.Left, 5, addCommand.Padding.Right, 5);

            customStylesMenu.Items.Add(addCommand);
            stylesMenuItems.Add(addCommand);

            if (!editingNotes)
            {
                // Uses the project's hyperlink style even when a stage override supplied the style
                // list.
                var hyperlink = new TextStyleHyperlinkRibbonMenuItem(Resources.Hyperlink, ProjectProvider.CurrentTextStyles.HyperlinkStyle, false, false);
                builtInStylesMenu.Items.Add(hyperlink);
                stylesMenuItems.Add(hyperlink);
            }
            else
            {
                Items.Add(notesStylesHeading);
                Items.Add(notesStylesMenu);
            }
        }

        internal void CreateMenuItem(ITextStyle textStyle, RibbonMenu ribbonMenu, Color? defaultNotesForeColor, Color? defaultNotesBackColor)
        {
            bool definedByPlaceholder = false;
            // The comparison sets definedByPlaceholder as a side effect. An item counts as
            // modified whenever the selection differs from the style.
            bool modified = !CurrentSelectionIdenticalToStyle(textStyle, ref definedByPlaceholder);
            var menuItem = new TextStyleRibbonMenuItem(textStyle.DisplayName, textStyle, IsSelectedStyle(textStyle), modified, definedByPlaceholder, defaultNotesForeColor, defaultNotesBackColor);
            ribbonMenu.Items.Add(menuItem);
            stylesMenuItems.Add(menuItem);
        }

        /// <summary>
        /// Styles are matched by UniqueKey, not by reference.
        /// </summary>
        private bool IsSelectedStyle(ITextStyle textStyle) => FormatterContext.TextStyle?.UniqueKey == textStyle.UniqueKey;

        private bool CurrentSelectionIdenticalToStyle(ITextStyle textStyle, ref bool stylesDefinedByPlaceholder)
        {
            // Notes are compared against a baseline built from the player data and the current
            // slide as a transcript; slides use the nested default format.
            ITextBaseFormat textFormat = !FormatterContext.EditingNotes
                ? new DefaultTextBaseFormat()
                : new NotesTextBaseFormat(ProjectProvider.Current?.PlayerData, ProjectProvider.CurrentSlide as IPlayerTranscript);

            using (var presentationSelectionStyle = new TextPaneThemeStyle(textFormat))
            {
                using (TextPaneThemeStyle placeholderStyle = GetPlaceholderThemeStyle())
                {
                    // For notes, the baseline style gets the notes style factory before the
                    // comparison reads from it.
                    if (FormatterContext.EditingNotes)
                        presentationSelectionStyle.TextStyleFactory = new NotesTextStyleFactory();

                    return CurrentSelectionIdenticalToBlockStyle(textStyle, presentationSelectionStyle, placeholderStyle, ref stylesDefinedByPlaceholder);
                }
            }
        }

        /// <summary>
        /// Returns null unless exactly one shape is selected and its placeholder implements the
        /// text format. In that case every placeholder value passed to the comparison is null.
        /// </summary>
        private TextPaneThemeStyle GetPlaceholderThemeStyle()
        {
            ITextBaseFormat placeholderTextFormat = FormatterContext.Shapes.Count == 1 ? FormatterContext.Shapes.First()?.Placeholder as ITextBaseFormat : null;
            return placeholderTextFormat is null ? null : new TextPaneThemeStyle(placeholderTextFormat);
        }

        /// <summary>
        /// Compares the style with the formatting at the selection start, paragraph values and the
        /// base character values alike. Where the style leaves a value unset, the baseline format's
        /// value stands in for it. A value that differs from the style but equals the placeholder's
        /// own value marks the difference as defined by the placeholder.
        /// </summary>
        private static bool CurrentSelectionIdenticalToBlockStyle(ITextStyle textStyle, TextPaneThemeStyle baseStyle, TextPaneThemeStyle placeholderStyle, ref bool stylesDefinedByPlaceholder)
        {
            var blockStyle = textStyle.BlockStyle;
            var spanStyle = blockStyle.BaseSpanStyle;
            var baseSpanStyle = baseStyle.BaseSpanStyle;
            var placeholderSpanStyle = placeholderStyle?.BaseSpanStyle;
            var fonts = ProjectProvider.CurrentThemeFonts;
            string MapFontName(string fontFamily) => fontFamily != null && fonts != null ? fonts.MapPlaceholderToFontName(fontFamily) : fontFamily;

            // Every property is compared, so the placeholder flag sees all the differences.
            var identical = CurrentSelectionIdenticalToBlockStyleProperty(GetTextAlignment(blockStyle.Justification ?? baseStyle.Justification), GetTextAlignment(SelectionStartFormatterContext.TextAlign), GetTextAlignment(placeholderStyle?.Justification), ref stylesDefinedByPlaceholder);
            identical &= CurrentSelectionIdenticalToBlockStyleProperty(blockStyle.LineSpacing ?? baseStyle.LineSpacing, SelectionStartFormatterContext.LineSpacing, placeholderStyle?.LineSpacing, ref stylesDefinedByPlaceholder);
            identical &= CurrentSelectionIdenticalToBlockStyleProperty(blockStyle.SpacingBefore ?? baseStyle.SpacingBefore, SelectionStartFormatterContext.SpaceBefore, placeholderStyle?.SpacingBefore, ref stylesDefinedByPlaceholder);
            identical &= CurrentSelectionIdenticalToBlockStyleProperty(blockStyle.SpacingAfter ?? baseStyle.SpacingAfter, SelectionStartFormatterContext.SpaceAfter, placeholderStyle?.SpacingAfter, ref stylesDefinedByPlaceholder);
            // Font names from the style and the placeholder are mapped through the theme fonts, so
            // a theme token such as +minor is compared as the concrete font name.
            identical &= CurrentSelectionIdenticalToBlockStyleProperty(MapFontName(spanStyle.FontFamily ?? baseSpanStyle.FontFamily), SelectionStartFormatterContext.FontName, MapFontName(placeholderSpanStyle?.FontFamily), ref stylesDefinedByPlaceholder);
            identical &= CurrentSelectionIdenticalToBlockStyleProperty(spanStyle.FontSize ?? baseSpanStyle.FontSize, SelectionStartFormatterContext.FontSize, placeholderSpanStyle?.FontSize, ref stylesDefinedByPlaceholder);
            identical &= CurrentSelectionIdenticalToBlockStyleProperty(spanStyle.FontIsBold ?? baseSpanStyle.FontIsBold, SelectionStartFormatterContext.Bold, placeholderSpanStyle?.FontIsBold, ref stylesDefinedByPlaceholder);
            identical &= CurrentSelectionIdenticalToBlockStyleProperty(spanStyle.FontIsItalic ?? baseSpanStyle.FontIsItalic, SelectionStartFormatterContext.Italic, placeholderSpanStyle?.FontIsItalic, ref stylesDefinedByPlaceholder);
            identical &= CurrentSelectionIdenticalToBlockStyleProperty(spanStyle.FontIsUnderline ?? baseSpanStyle.FontIsUnderline, SelectionStartFormatterContext.Underline, placeholderSpanStyle?.FontIsUnderline, ref stylesDefinedByPlaceholder);
            identical &= CurrentSelectionIdenticalToBlockStyleProperty(spanStyle.FontIsStrikeout ?? baseSpanStyle.FontIsStrikeout, SelectionStartFormatterContext.StrikeOut, placeholderSpanStyle?.FontIsStrikeout, ref stylesDefinedByPlaceholder);
            return identical;
        }

        /// <summary>
        /// Leading maps to Left and Trailing maps to Right; other values, and null, pass through
        /// unchanged.
        /// </summary>
        internal static TextAlign? GetTextAlignment(TextAlign? textAlign) => textAlign switch
        {
            TextAlign.Leading => TextAlign.Left,
            TextAlign.Trailing => TextAlign.Right,
            _ => textAlign
        };

        /// <summary>
        /// Worked case: style size 24, selection 18 and placeholder 18 returns false and sets the
        /// flag. With placeholder 20 it returns false and leaves the flag as it was. The flag is
        /// only ever raised here, never cleared.
        /// </summary>
        internal static bool CurrentSelectionIdenticalToBlockStyleProperty(object styleProp, object formatterContextProp, object baseThemeProp, ref bool definedByPlaceholder)
        {
            var identical = AreEqual(styleProp, formatterContextProp);
            definedByPlaceholder |= !identical && AreEqual(formatterContextProp, baseThemeProp);
            return identical;
        }

        /// <summary>
        /// Two nulls are equal and a single null is not. Otherwise Equals is used, so boxed numbers
        /// and enums compare by value.
        /// </summary>
        internal static bool AreEqual(object a, object b)
        {
            if (a is null && b is null)
                return true;

            if (a is null || b is null)
                return false;

            return a.Equals(b);
        }

        /// <summary>
        /// Baseline slide text format used for comparisons: minor theme font at 12 pt in
        /// Light1 (background 1) at full strength.
        /// </summary>
        private sealed class DefaultTextBaseFormat : Zaldaren.Design.DefaultTextBaseFormat
        {
            public override string DefaultFontName => "+minor";
            public override float DefaultFontSize => 12;
            public override TextColor DefaultForeColor => ThemeColor.FromTheme(ThemeColorType.Light1, 100000);
        }
    }
}
