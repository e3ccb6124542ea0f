/*
 * View model for one hyperlink state in the hyperlink dialog. It is built either from the base
 * text style, for the normal state, or from a per-state hyperlink style. It keeps edits in local
 * fields until Commit writes them back. Values left unset fall back through the state object to
 * fields of the parent's normal or hover view model. For that reason the parent calls the Notify
 * methods whenever those sources change. Both public constructors chain to a private one that
 * builds the decoration list.
 */
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.TextStyles.UI;

internal sealed class TextStyleHyperlinkStyleViewModel : NotifyPropertyChangedSource
{
    public List<HyperlinkDecorationComboItem> HyperlinkDecorations { get; }
    public HyperlinkDecorationComboItem HyperlinkDecorationItem
    {
        get
        {
            // With no text style and a NotSet decoration, the shown value is inherited: the state
            // derives it from the hover state's stored decoration and from whether the normal
            // state is underlined. The normal state always has a text style, so it never inherits.
            TextStyleHyperlinkDecoration decoration = (textStyle is not null || hyperlinkDecoration != TextStyleHyperlinkDecoration.NotSet) ? hyperlinkDecoration : HyperlinkState.GetDecorationOrDefault(HyperlinkViewModel.HoverHyperlink.hyperlinkDecoration, HyperlinkViewModel.NormalHyperlink.hyperlinkDecoration == TextStyleHyperlinkDecoration.Underline);
            // FirstOrDefault yields null when the decoration has no item in this state's list.
            return HyperlinkDecorations.FirstOrDefault(decorationItem => decorationItem.HyperlinkDecoration == decoration);
        }
        set
        {
            // Items come from the same list, so reference comparison works. Picking the item
            // already shown, even an inherited one, stores nothing.
            if (HyperlinkDecorationItem != value)
            {
                hyperlinkDecoration = value.HyperlinkDecoration;
                NotifyPropertyChanged();
                // DecorationSupportsColor is derived from this item, so it is raised as well.
                NotifyPropertyChanged(nameof(DecorationSupportsColor));
            }
        }
    }
    public ThemeColor TextColor
    {
        get
        {
            // An empty stored color is inherited: a hyperlink state supplies a default from the
            // normal state's color and the drawing theme. The normal state has no HyperlinkState,
            // so it shows Empty.
            return textColor.IsEmpty == false ? textColor : HyperlinkState?.GetForeColorOrDefault(HyperlinkViewModel.NormalHyperlink.TextColor, ProjectProvider.DrawingTheme) ?? ThemeColor.Empty;
        }
        set
        {
            if (textColor != value)
            {
                textColor = value;
                NotifyPropertyChanged();
            }
        }
    }
    public ThemeColor DecorationColor
    {
        get
        {
            // Same fallback as TextColor, except the default comes from the hover state's stored
            // decoration color.
            return decorationColor.IsEmpty == false ? decorationColor : HyperlinkState?.GetDecorationColorOrDefault(HyperlinkViewModel.HoverHyperlink.decorationColor, ProjectProvider.DrawingTheme) ?? ThemeColor.Empty;
        }
        set
        {
            if (decorationColor != value)
            {
                decorationColor = value;
                NotifyPropertyChanged();
            }
        }
    }
    public bool DecorationSupportsColor => HyperlinkDecorationItem?.HyperlinkDecoration == TextStyleHyperlinkDecoration.Highlight;
    /// <summary>
    /// True for every state except normal, the same condition that adds the Highlight item.
    /// </summary>
    public bool StyleSupportsDecorationColor { get; private set; }
    internal TextStyleHyperlinkViewModel HyperlinkViewModel { get; }
    private readonly ITextStyleHyperlinkStyle? textHyperlinkStyle;
    private readonly ITextStyle? textStyle;
    private TextStyleHyperlinkDecoration hyperlinkDecoration;
    private ThemeColor textColor;
    private ThemeColor decorationColor;
    /// <summary>
    /// Null for the normal state, and for any hyperlink style that does not implement the state
    /// interface; inheritance is then off.
    /// </summary>
    private ITextStyleHyperlinkState? HyperlinkState => textHyperlinkStyle as ITextStyleHyperlinkState;
    public TextStyleHyperlinkStyleViewModel(TextStyleHyperlinkViewModel hyperlinkViewModel, ITextStyle hyperlinkStyle)
        : this(hyperlinkViewModel, includeHighlight: false)
    {
        textStyle = hyperlinkStyle;
        // The normal state only knows underline: a true flag gives Underline, while false or unset
        // gives None.
        hyperlinkDecoration = textStyle.BlockStyle.BaseSpanStyle.FontIsUnderline == true ? TextStyleHyperlinkDecoration.Underline : TextStyleHyperlinkDecoration.None;
        textColor = textStyle.BlockStyle.BaseSpanStyle.ForegroundColor ?? ThemeColor.Empty;
    }
    public TextStyleHyperlinkStyleViewModel(TextStyleHyperlinkViewModel hyperlinkViewModel, ITextStyleHyperlinkStyle textHyperlinkStyle)
        : this(hyperlinkViewModel, textHyperlinkStyle.StyleType != TextStyleHyperlinkStyleType.Normal)
    {
        this.textHyperlinkStyle = textHyperlinkStyle;
        hyperlinkDecoration = textHyperlinkStyle.Decoration;
        textColor = textHyperlinkStyle.ForeColor;
        decorationColor = textHyperlinkStyle.DecorationColor;
    }
    private TextStyleHyperlinkStyleViewModel(TextStyleHyperlinkViewModel hyperlinkViewModel, bool includeHighlight)
    {
        HyperlinkViewModel = hyperlinkViewModel;
        // Underline and None are always offered; non-normal states also get Highlight, inserted
        // between them at index 1.
        List<HyperlinkDecorationComboItem> hyperlinkDecorations = [new HyperlinkDecorationComboItem(TextStyleHyperlinkDecoration.Underline), new HyperlinkDecorationComboItem(TextStyleHyperlinkDecoration.None)];
        if (includeHighlight)
        {
            hyperlinkDecorations.Insert(1, new HyperlinkDecorationComboItem(TextStyleHyperlinkDecoration.Highlight));
        }
        StyleSupportsDecorationColor = includeHighlight;
        HyperlinkDecorations = hyperlinkDecorations;
    }
    internal void Commit()
    {
        // The normal state writes the edited color, possibly Empty, and an underline flag that is
        // true only for Underline into the text style's base span. Other states store their raw
        // fields, so NotSet or empty values stay unset and keep inheriting.
        if (textStyle is not null)
        {
            textStyle.BlockStyle.BaseSpanStyle.ForegroundColor = textColor;
            textStyle.BlockStyle.BaseSpanStyle.FontIsUnderline = HyperlinkDecorationItem.HyperlinkDecoration == TextStyleHyperlinkDecoration.Underline;
        }
        else
        {
            textHyperlinkStyle!.Decoration = hyperlinkDecoration;
            textHyperlinkStyle.ForeColor = textColor;
            textHyperlinkStyle.DecorationColor = decorationColor;
        }
    }
    /// <summary>
    /// Called by the parent when the normal text color changes, so bindings re-read the inherited
    /// TextColor.
    /// </summary>
    internal void NotifyNormalTextColorChanged()
    {
        NotifyPropertyChanged(nameof(TextColor));
    }
    /// <summary>
    /// Called by the parent when a state this one inherits from changes, so all decoration-derived
    /// properties are re-read.
    /// </summary>
    internal void NotifyDependencyDecorationChanged()
    {
        NotifyPropertyChanged(nameof(HyperlinkDecorationItem));
        NotifyPropertyChanged(nameof(DecorationSupportsColor));
        NotifyPropertyChanged(nameof(DecorationColor));
    }
}
