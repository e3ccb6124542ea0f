/*
 * Draws one ribbon menu entry that previews a text style in that style's own font, size, weight
 * and color. A check mark is drawn when the style is selected, and a different one when it is also
 * modified. The constructor builds the preview font from the style's base span style. Unless a
 * subclass turns HasSubMenu off, it also adds a sub-menu of apply, update, modify, duplicate,
 * reset and delete commands, headed by a summary of the style. Hovering shows or hides live
 * preview, and activating cancels any preview before applying the style. While notes are being
 * edited, the player font and the supplied notes colors serve as defaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Enums;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles;

using Resources = Zaldaren.Design.Properties.Resources;

public class TextStyleRibbonMenuItem : RibbonMenuItem
{
    private readonly RibbonMenu stylesMenu;
    /// <summary>
    /// The preview font is owned by this item, built once in the constructor and disposed in
    /// Dispose.
    /// </summary>
    private readonly Font font;

    private readonly bool selected;
    private readonly bool modified;
    private readonly bool stylesDefinedByPlaceholder;
    private readonly Color? defaultNotesForeColor;
    private readonly Color? defaultNotesBackColor;

    private ITextStyleSpanStyle SpanStyle => TextStyle.BlockStyle.BaseSpanStyle;

    private string FontFamily => SpanStyle.FontFamily != null
        ? ProjectProvider.CurrentThemeFonts.MapPlaceholderToFontName(SpanStyle.FontFamily)
        : GetDefaultFontFamily();

    /// <summary>
    /// The style's size is clamped to 8..32 points so the menu row stays readable, with 12 used
    /// when no size is set; for example 60 becomes 32, 5 becomes 8 and 14.7 becomes 14.
    /// </summary>
    private int FontSize => Math.Min(Math.Max((int)(SpanStyle.FontSize ?? 12), 8), 32);

    /// <summary>
    /// A theme color on the style wins; otherwise the default depends on notes editing and on
    /// whether the theme scheme is dark.
    /// </summary>
    private Color ForegroundColor => SpanStyle.ForegroundColor.HasValue
        ? ((ThemeColor)SpanStyle.ForegroundColor.Value).ToColor(ProjectProvider.DrawingTheme)
        : GetDefaultForegroundColor();

    /// <summary>
    /// Combines only the flags that are explicitly true; a null flag is treated like false.
    /// </summary>
    private FontStyle FontStyle
    {
        get
        {
            var fontStyle = FontStyle.Regular;
            if (SpanStyle.FontIsBold == true)
                fontStyle |= FontStyle.Bold;
            if (SpanStyle.FontIsItalic == true)
                fontStyle |= FontStyle.Italic;
            if (SpanStyle.FontIsStrikeout == true)
                fontStyle |= FontStyle.Strikeout;
            if (SpanStyle.FontIsUnderline == true)
                fontStyle |= FontStyle.Underline;

            return fontStyle;
        }
    }

    public ITextStyle TextStyle { get; }
    public bool ConsistentSelection { get; }

    protected virtual bool SupportsLivePreview => true;

    protected virtual bool HasSubMenu => true;

    /// <summary>
    /// TextStyle and the flag fields are assigned before the font is built because FontFamily,
    /// FontSize and FontStyle all read TextStyle.
    /// </summary>
    public TextStyleRibbonMenuItem(string title, ITextStyle textStyle, bool selected, bool modified, bool stylesDefinedByPlaceholder, Color? defaultNotesForeColor = null, Color? defaultNotesBackColor = null)
        : base(title)
    {
        TextStyle = textStyle;
        this.selected = selected;
        this.modified = modified;
        this.stylesDefinedByPlaceholder = stylesDefinedByPlaceholder;
        this.defaultNotesForeColor = defaultNotesForeColor;
        this.defaultNotesBackColor = defaultNotesBackColor;
        font = new Font(FontFamily, FontSize, FontStyle);

        // Captured once at construction, so it reflects the selection at the moment the menu was
        // built.
        ConsistentSelection = FormatterContext.SelectionIsConsistent;

        // Keeps the inherited left and right padding but sets 5 pixels above and below.
        Padding = new WidgetEdges(Padding.Left, 5, Padding.Right, 5);

        if (HasSubMenu)
        {
            stylesMenu = new RibbonMenu();
            // The header summarizing the style is the first entry of the sub-menu, above the
            // commands.
            stylesMenu.Items.Add(new RibbonMenuItemHeader(BuildSubMenuHeader()));
            BuildSubMenu(stylesMenu);

            Items.Add(stylesMenu);
        }

        EnableParentActivation = true;
    }

    protected virtual void BuildSubMenu(RibbonMenu subMenu)
    {
        // Only the apply entry is created with true; the other five pass false.
        subMenu.Items.Add(new RibbonTextStylesApplicationMenuItem(Commands.Command.GetCommand<ApplyTextStyleCommand>(), this, true));
        subMenu.Items.Add(new RibbonTextStylesApplicationMenuItem(Commands.Command.GetCommand<UpdateTextStyleCommand>(), this, false));
        subMenu.Items.Add(new RibbonTextStylesApplicationMenuItem(Commands.Command.GetCommand<ModifyTextStyleCommand>(), this, false));
        subMenu.Items.Add(new RibbonTextStylesApplicationMenuItem(Commands.Command.GetCommand<DuplicateTextStyleCommand>(), this, false));
        subMenu.Items.Add(new RibbonTextStylesApplicationMenuItem(Commands.Command.GetCommand<ResetTextStyleCommand>(), this, false));
        subMenu.Items.Add(new RibbonTextStylesApplicationMenuItem(Commands.Command.GetCommand<DeleteTextStyleCommand>(), this, false));
    }

    /// <summary>
    /// The sub-menu and the font are released only on explicit disposal, after the base has been
    /// disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (!disposing)
            return;

        stylesMenu?.Dispose();

        font.Dispose();
    }


    /// <summary>
    /// Notes use the supplied fore color when there is one; otherwise Dark1 is chosen for light
    /// schemes and Light1 for the dark scheme, so text contrasts with the slide.
    /// </summary>
    private Color GetDefaultForegroundColor()
    {
        if (FormatterContext.EditingNotes && defaultNotesForeColor.HasValue)
            return defaultNotesForeColor.Value;

        return ProjectProvider.CurrentThemeColorScheme != ThemeColorScheme.Dark
            ? ProjectProvider.CurrentThemeColors.Dark1 : ProjectProvider.CurrentThemeColors.Light1;
    }

    private string GetDefaultFontFamily()
    {
        // Outside notes this returns null, and the font is built from that null family name.
        return !FormatterContext.EditingNotes ? null : ((IPlayerDataProvider)ProjectProvider.Current)?.PlayerData?.FontName;
    }

    private string BuildSubMenuHeader()
    {
        // Produces, for example, "Title (tag, Arial, 24, Bold)" in a culture whose list separator
        // is a comma, with the modified note on a new line when it applies.
        return $"{TextStyle.DisplayName} ({Zaldaren.Design.TextStyles.Model.TextStyle.DisplayHtmlTagFromLevel(TextStyle.Level)}{BuildHeaderBody()}){BuildModifiedNote()}";
    }

    private string BuildModifiedNote()
    {
        // The note appears only when the style is selected, modified and its styles come from a
        // placeholder.
        if (!selected || !modified || !stylesDefinedByPlaceholder)
            return string.Empty;


        return "\n" + Resources.ModifiedByPlaceholderTooltipNote;
    }

    /// <summary>
    /// Returns the set properties joined by the culture's list separator and a space, with the
    /// separator also placed in front of them. It returns an empty string when no property is set,
    /// so the header then shows only the tag.
    /// </summary>
    private string BuildHeaderBody()
    {
        var options = TextStyle.BlockStyle.BaseSpanStyle;

        var fontSize = options.FontSize;

        // The size is rounded to a half-point value before display, in the same way as the ribbon
        // font-size box.
        if (fontSize != null)
            fontSize = RibbonFontSizeComboBox.RoundToHalfValue(fontSize.Value);

        var body =
            CombineNotEmpty(CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ",
                options.FontFamily != null ? ProjectProvider.CurrentThemeFonts.MapPlaceholderToFontName(options.FontFamily) : null,
                fontSize?.ToString(),
                options.FontIsBold == true ? Resources.Bold : null,
                options.FontIsItalic == true ? Resources.Italic : null,
                options.FontIsUnderline == true ? Resources.RibbonFontUnderlineCommandTransactionName : null,
                options.FontIsStrikeout == true ? Resources.RibbonFontStrikeOutCommandTransactionName : null);

        return string.IsNullOrEmpty(body)
            ? body
            : CultureInfo.CurrentCulture.TextInfo.ListSeparator + " " + body;
    }

    protected override bool OnActivate(ActivateEventArgs e)
    {
        OnActivate();

        return base.OnActivate(e);
    }

    /// <summary>
    /// Any running live preview is cancelled first so the preview state does not remain once the
    /// style is really applied.
    /// </summary>
    protected virtual void OnActivate()
    {
        if (SupportsLivePreview)
            UI.Ribbon.LivePreview.CancelLivePreview();

        RibbonTextStylesCommand.ApplyStyle(TextStyle);
    }

    protected override void OnHotChanged(HotStateChangeType changeType)
    {
        base.OnHotChanged(changeType);

        if (!SupportsLivePreview)
            return;

        // A mouse-enter is reported separately from other hot changes when the preview is shown.
        if (Hot)
            UI.Ribbon.LivePreview.ShowLivePreview(this, changeType == HotStateChangeType.MouseEnter);
        else
            UI.Ribbon.LivePreview.HideLivePreview(this);
    }

    protected override void DrawBackground(RenderingContext context)
    {
        base.DrawBackground(context);

        // The 16x16 check is drawn 10 pixels from the left and centered vertically in the row.
        if (selected)
            context.Graphics.DrawImage(StockResources.GetSharedImage(modified ? StockImages.TextStylesCheckModified16x16 : StockImages.TextStylesCheck16x16), new Point(10, DrawingBounds.Y + (DrawingBounds.Height - 16) / 2));
    }

    /// <summary>
    /// Computes a weighted luminance of the color; only very light text, above 225 such as pure
    /// white at 255, gets the theme's Dark2 behind it. Color.Empty means no background is drawn.
    /// </summary>
    public static Color GetDarkBackColor(Color foreColor)
    {
        var luminance = 0.2126 * foreColor.R + 0.7152 * foreColor.G + 0.0722 * foreColor.B;

        return luminance > 225 ? ProjectProvider.CurrentThemeColors.Dark2 : Color.Empty;
    }

    /// <summary>
    /// The item's own preview font is used for measuring and drawing, not the font passed in.
    /// </summary>
    protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
    {
        textFormat.StringFormat.FormatFlags |= StringFormatFlags.NoClip;
        textFormat.StringFormat.Trimming = StringTrimming.EllipsisCharacter;

        // Small-caps styles are shown as upper case.
        if (TextStyle.BlockStyle.BaseSpanStyle.DisplayCase == TextCase.SmallCaps)
            text = text.ToUpper();

        var textSize = gdi32.CalcTextSize(context.Graphics, text, this.font);

        // In notes the supplied back color always wins; elsewhere a background is used only when
        // the text color is very light.
        var darkBackground = FormatterContext.EditingNotes && defaultNotesBackColor.HasValue
            ? defaultNotesBackColor.Value
            : GetDarkBackColor(ForegroundColor);

        if (!darkBackground.IsEmpty)


        {
            // The background starts 4 pixels left of the text bounds, has the text's height and is
            // centered vertically in the bounds.
            var backgroundBounds = new Rectangle(
                bounds.X - 4,
                bounds.Y + (bounds.Height - textSize.Height) / 2,
                bounds.Width + 4,
                textSize.Height);



#pragma warning disable CA1416 // Validate platform compatibility
            using var backgroundGdiBrush = new SolidBrush(darkBackground);
#pragma warning restore CA1416 // Validate platform compatibility

            context.Graphics.FillRectangle(backgroundGdiBrush, backgroundBounds);
        }

        gdi32.DrawText(context.Graphics, text, this.font, ForegroundColor, bounds, textFormat.StringFormat);
    }

    /// <summary>
    /// Measures with the preview font and caps the width at 450 pixels so long style names do not
    /// widen the menu; empty text falls back to the base measurement.
    /// </summary>
    protected override Size MeasureText(Graphics graphics, string text, Font measureFont, TextFormattingInformation textFormat)
    {
        var size = text.Length > 0 ? gdi32.CalcTextSize(graphics, text, font) : base.MeasureText(graphics, text, font, textFormat);

        size.Width = Math.Min(size.Width, 450);

        return size;
    }

    /// <summary>
    /// Drops null and empty entries before joining, so ("Arial", null, "24") with ", " gives
    /// "Arial, 24".
    /// </summary>
    internal static string CombineNotEmpty(string separator, params string[] properties)
    {
        var values = properties.ToList();
        values.RemoveAll(string.IsNullOrEmpty);

        return string.Join(separator, values);
    }
}
