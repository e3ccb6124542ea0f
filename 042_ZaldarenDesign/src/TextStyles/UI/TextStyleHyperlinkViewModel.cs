/*
 * Parent view model of the hyperlink style dialog. It creates one state view model each for the
 * normal, hover, active and visited states, and starts with the normal state as the active style
 * in the preview. It relays changes between them: a state's change raises the preview properties
 * here and tells the dependent states to refresh their inherited values. Commit writes all four
 * states inside one undo group, marks the style modified and then calls the OK callback.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Commands.Ribbon.TextStyles;
using Zaldaren.Enums;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Wpf;
using System;

namespace Zaldaren.Design.TextStyles.UI;

internal sealed class TextStyleHyperlinkViewModel : NotifyPropertyChangedSource
{
    public ICommand Commit { get; }
    public TextStyleHyperlinkStyleViewModel NormalHyperlink { get; }
    public TextStyleHyperlinkStyleViewModel HoverHyperlink { get; }
    public TextStyleHyperlinkStyleViewModel ActiveHyperlink { get; }
    public TextStyleHyperlinkStyleViewModel VisitedHyperlink { get; }
    public string StyleName => Properties.Resources.Hyperlink;
    public string StyleFontFamily => ProjectProvider.CurrentThemeFonts.MinorFontName;
    /// <summary>
    /// The active state's theme color is resolved against the current theme colors and scheme. With
    /// no active style, the text is black.
    /// </summary>
    public System.Drawing.Color StyleForeColor => ActiveStyle?.TextColor.ToColor(ProjectProvider.CurrentThemeColors, ProjectProvider.CurrentThemeColorScheme) ?? System.Drawing.Color.Black;
    public System.Drawing.Color PreviewBackgroundColor
    {
        get
        {
            // Without a highlight, the text color is passed to the helper instead; an empty result
            // becomes white.
            System.Drawing.Color backColor = TextStyleRibbonMenuItem.GetDarkBackColor(StyleBackColor == System.Drawing.Color.Empty ? StyleForeColor : StyleBackColor);
            return backColor.IsEmpty == false ? backColor : System.Drawing.Color.White;
        }
    }
    public System.Drawing.Color StyleBackColor
    {
        get
        {
            // Only the Highlight decoration gives a background color; other decorations, or no
            // active style, give Empty.
            if (ActiveStyle != null && ActiveStyle.HyperlinkDecorationItem.HyperlinkDecoration == TextStyleHyperlinkDecoration.Highlight)
            {
                return ActiveStyle.DecorationColor.ToColor(ProjectProvider.CurrentThemeColors, ProjectProvider.CurrentThemeColorScheme);
            }
            return System.Drawing.Color.Empty;
        }
    }
    /// <summary>
    /// Underline is previewed as a WPF text decoration, while highlight is previewed through
    /// StyleBackColor.
    /// </summary>
    public TextDecorationCollection? StyleTextDecorations => (ActiveStyle?.HyperlinkDecorationItem.HyperlinkDecoration == TextStyleHyperlinkDecoration.Underline) ?
        new TextDecorationCollection { TextDecorations.Underline } : null;
    /// <summary>
    /// The preview font settings are fixed and do not depend on the style being edited.
    /// </summary>
    public float StyleFontSize => 16;
    public FontStyle StyleFontStyle => FontStyles.Normal;
    public FontWeight StyleFontWeight => FontWeights.Normal;
    public TextStyleHyperlinkStyleViewModel? ActiveStyle
    {
        get => activeStyle;
        set
        {
            // Switching the active state raises each preview property that reads ActiveStyle.
            if (activeStyle != value)
            {
                activeStyle = value;
                NotifyPropertyChanged(nameof(StyleForeColor));
                NotifyPropertyChanged(nameof(StyleBackColor));
                NotifyPropertyChanged(nameof(StyleTextDecorations));
                NotifyPropertyChanged(nameof(PreviewBackgroundColor));
            }
        }
    }
    private TextStyleHyperlinkStyleViewModel? activeStyle;
    public TextStyleHyperlinkViewModel(ITextStyle hyperlinkStyle, Action onOk)
    {
        ITextStyleHyperlinkStyles hyperlinkStyles = hyperlinkStyle.HyperlinkStyles;
        NormalHyperlink = new TextStyleHyperlinkStyleViewModel(this, hyperlinkStyle);
        HoverHyperlink = new TextStyleHyperlinkStyleViewModel(this, hyperlinkStyles.Hover);
        ActiveHyperlink = new TextStyleHyperlinkStyleViewModel(this, hyperlinkStyles.Active);
        VisitedHyperlink = new TextStyleHyperlinkStyleViewModel(this, hyperlinkStyles.Visited);
        // The field is assigned directly because nothing is bound yet, so no notifications are
        // needed.
        activeStyle = NormalHyperlink;
        // Normal has its own handler because the hover and active states derive their default text
        // color from it.
        NormalHyperlink.PropertyChanged += NormalLinkStyleViewModel_PropertyChanged;
        HoverHyperlink.PropertyChanged += LinkStyleViewModel_PropertyChanged;
        ActiveHyperlink.PropertyChanged += LinkStyleViewModel_PropertyChanged;
        VisitedHyperlink.PropertyChanged += LinkStyleViewModel_PropertyChanged;
        // The style joins the undo group before any state writes to it. onOk runs inside the using
        // block, so the group is disposed only after the dialog closes.
        Commit = new Command(() =>
                             {
                                 using IUndoGroup undoGroup = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Properties.Resources.UpdateTextStyleCommandTransactionName);
                                 undoGroup.Add(hyperlinkStyle);
                                 NormalHyperlink.Commit();
                                 HoverHyperlink?.Commit();
                                 ActiveHyperlink?.Commit();
                                 VisitedHyperlink?.Commit();
                                 hyperlinkStyle.SetModified();
                                 onOk();
                             });
    }
    private void NormalLinkStyleViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // A normal text color change raises StyleForeColor and refreshes the hover and active
        // states; any other normal change goes through the shared handler.
        if (e.PropertyName == nameof(TextStyleHyperlinkStyleViewModel.TextColor))
        {
            NotifyPropertyChanged(nameof(StyleForeColor));
            HoverHyperlink.NotifyNormalTextColorChanged();
            ActiveHyperlink.NotifyNormalTextColorChanged();
        }
        else
        {
            LinkStyleViewModel_PropertyChanged(sender, e);
        }
    }
    private void LinkStyleViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // These notifications fire whichever state changed, even if that state is not the active
        // one.
        switch (e.PropertyName)
        {
            case nameof(TextStyleHyperlinkStyleViewModel.TextColor):
                NotifyPropertyChanged(nameof(StyleForeColor));
                NotifyPropertyChanged(nameof(PreviewBackgroundColor));
                break;
            case nameof(TextStyleHyperlinkStyleViewModel.DecorationColor):
                NotifyPropertyChanged(nameof(StyleBackColor));
                NotifyPropertyChanged(nameof(PreviewBackgroundColor));
                // Of the other states, only the active state is refreshed after a hover decoration
                // color change.
                if (sender == HoverHyperlink)
                {
                    ActiveHyperlink.NotifyDependencyDecorationChanged();
                }
                break;
            case nameof(TextStyleHyperlinkStyleViewModel.HyperlinkDecorationItem):
                NotifyPropertyChanged(nameof(StyleBackColor));
                NotifyPropertyChanged(nameof(StyleTextDecorations));
                NotifyPropertyChanged(nameof(PreviewBackgroundColor));
                // A normal decoration change refreshes the visited state, and a hover decoration
                // change refreshes the active state.
                if (sender == NormalHyperlink)
                {
                    VisitedHyperlink.NotifyDependencyDecorationChanged();
                }
                else if (sender == HoverHyperlink)
                {
                    ActiveHyperlink.NotifyDependencyDecorationChanged();
                }
                break;
        }
    }
}
