/*
 * Builds a fixed set of WPF brushes, button skins, font sizes and upper-cased captions from the
 * MetroTheme color table, so WPF views can bind to the same look as the Forms controls. Theme
 * colors, whether System.Drawing or System.Windows.Media, are turned into brushes with
 * MakeFrozenBrush, while the AiColors values are assigned as they are. Property initializers run
 * before the constructor body, so the brushes declared with '=' beside their properties exist
 * first, and the constructor then fills in the rest. Every property is get-only, so each value is
 * read from the theme once per instance and an existing instance never picks up later theme
 * changes.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Wpf.Properties;
using Color = System.Windows.Media.Color;
using Colors = Zaldaren.Wpf.Colors;

namespace Zaldaren.Wpf.View;

using Resources = Zaldaren.Wpf.Properties.Resources;

/// <summary>
///     Resources that exist in the Forms application wrapped up in WPF
/// </summary>
public sealed class StorylineStyleResources : NotifyPropertyChangedSource
{
    public StorylineStyleResources()
    {
        // Copies MetroTheme.DefaultFontSize at construction, as ListBoxItemFontSize does further
        // down.
        DefaultFontSize = MetroTheme.DefaultFontSize;

        // The blue and grey skins share their border, foreground and font settings and differ only
        // in background: this one takes the ButtonDefault* colors and the grey one the
        // ButtonNormal* colors.
        BlueButtonSkin = new ButtonSkin
        {
            BorderThickness = new Thickness(0),
            DisabledBackground = MetroTheme.ColorTable.ButtonDefaultDisabledColor.MakeFrozenBrush(),
            EnabledBackground = MetroTheme.ColorTable.ButtonDefaultColor.MakeFrozenBrush(),
            PressedBackground = MetroTheme.ColorTable.ButtonDefaultDownColor.MakeFrozenBrush(),
            MouseOverBackground = MetroTheme.ColorTable.ButtonDefaultHoverColor.MakeFrozenBrush(),
            DisabledBorderBrush = MetroTheme.ColorTable.ButtonNormalDisabledBorderColor.MakeFrozenBrush(),
            EnabledBorderBrush = MetroTheme.ColorTable.ButtonNormalBorderColor.MakeFrozenBrush(),
            MouseOverBorderBrush = MetroTheme.ColorTable.ButtonNormalHoverBorderColor.MakeFrozenBrush(),
            PressedBorderBrush = MetroTheme.ColorTable.ButtonNormalDownBorderColor.MakeFrozenBrush(),
            DisabledForeground = MetroTheme.ColorTable.ButtonTextDisabledColor.MakeFrozenBrush(),
            EnabledForeground = MetroTheme.ColorTable.ButtonTextColor.MakeFrozenBrush(),
            MouseOverForeground = MetroTheme.ColorTable.ButtonTextColor.MakeFrozenBrush(),
            PressedForeground = MetroTheme.ColorTable.ButtonTextColor.MakeFrozenBrush(),
            FontFamily = StorylineFonts.SemiBoldFontFamily
        };

        GreyButtonSkin = new ButtonSkin
        {
            BorderThickness = new Thickness(0),
            DisabledBackground = MetroTheme.ColorTable.ButtonNormalDisabledColor.MakeFrozenBrush(),
            EnabledBackground = MetroTheme.ColorTable.ButtonNormalColor.MakeFrozenBrush(),
            PressedBackground = MetroTheme.ColorTable.ButtonNormalDownColor.MakeFrozenBrush(),
            MouseOverBackground = MetroTheme.ColorTable.ButtonNormalHoverColor.MakeFrozenBrush(),
            DisabledBorderBrush = MetroTheme.ColorTable.ButtonNormalDisabledBorderColor.MakeFrozenBrush(),
            EnabledBorderBrush = MetroTheme.ColorTable.ButtonNormalBorderColor.MakeFrozenBrush(),
            MouseOverBorderBrush = MetroTheme.ColorTable.ButtonNormalHoverBorderColor.MakeFrozenBrush(),
            PressedBorderBrush = MetroTheme.ColorTable.ButtonNormalDownBorderColor.MakeFrozenBrush(),
            DisabledForeground = MetroTheme.ColorTable.ButtonTextDisabledColor.MakeFrozenBrush(),
            EnabledForeground = MetroTheme.ColorTable.ButtonTextColor.MakeFrozenBrush(),
            MouseOverForeground = MetroTheme.ColorTable.ButtonTextColor.MakeFrozenBrush(),
            PressedForeground = MetroTheme.ColorTable.ButtonTextColor.MakeFrozenBrush(),
            FontFamily = StorylineFonts.SemiBoldFontFamily
        };

        // Outlined variant with a 1-unit border: the enabled, disabled and hover states share
        // SimpleButtonBackgroundColor as background, so hover shows only through the border
        // switching to the text color, and a press through the ButtonNormalDisabledColor
        // background.
        SimpleButtonSkin = new ButtonSkin
        {
            BorderThickness = new Thickness(1),
            DisabledBackground = MetroTheme.ColorTable.SimpleButtonBackgroundColor.MakeFrozenBrush(),
            DisabledBorderBrush = MetroTheme.ColorTable.ButtonNormalDisabledBorderColor.MakeFrozenBrush(),
            DisabledForeground = MetroTheme.ColorTable.ButtonTextDisabledColor.MakeFrozenBrush(),
            MouseOverBackground = MetroTheme.ColorTable.SimpleButtonBackgroundColor.MakeFrozenBrush(),
            MouseOverBorderBrush = MetroTheme.ColorTable.SimpleButtonTextColor.MakeFrozenBrush(),
            MouseOverForeground = MetroTheme.ColorTable.SimpleButtonTextColor.MakeFrozenBrush(),
            PressedBorderBrush = MetroTheme.ColorTable.ButtonNormalDownBorderColor.MakeFrozenBrush(),
            PressedBackground = MetroTheme.ColorTable.ButtonNormalDisabledColor.MakeFrozenBrush(),
            PressedForeground = MetroTheme.ColorTable.SimpleButtonTextColor.MakeFrozenBrush(),
            EnabledBackground = MetroTheme.ColorTable.SimpleButtonBackgroundColor.MakeFrozenBrush(),
            EnabledBorderBrush = MetroTheme.ColorTable.SimpleButtonBorderColor.MakeFrozenBrush(),
            EnabledForeground = MetroTheme.ColorTable.SimpleButtonTextColor.MakeFrozenBrush(),
            FontFamily = StorylineFonts.SemiBoldFontFamily
        };

        // Has a 2-unit border, and the Ai400, Ai500 and Ai600 backgrounds step through hover,
        // enabled and pressed; pressed text uses AlphaWhite80 instead of MonoWhite.
        AiButtonSkin = new ButtonSkin
        {
            BorderThickness = new Thickness(2),
            DisabledBackground = AiColors.AlphaBlack05,
            EnabledBackground = AiColors.Ai500,
            PressedBackground = AiColors.Ai600,
            MouseOverBackground = AiColors.Ai400,
            DisabledBorderBrush = AiColors.AlphaBlack10,
            EnabledBorderBrush = AiColors.Ai200,
            MouseOverBorderBrush = AiColors.Ai200,
            PressedBorderBrush = AiColors.Ai200,
            DisabledForeground = AiColors.AlphaBlack30,
            EnabledForeground = AiColors.MonoWhite,
            MouseOverForeground = AiColors.MonoWhite,
            PressedForeground = AiColors.AlphaWhite80,
            FontFamily = StorylineFonts.SemiBoldFontFamily
        };

        // Only the hover and pressed states and the foregrounds are set; the enabled and disabled
        // backgrounds and the enabled, pressed and disabled borders keep ButtonSkin's defaults.
        // Uses the default font family, unlike the semibold button skins.
        ListBoxItemSkin = new ButtonSkin
        {
            BorderThickness = new Thickness(0),
            MouseOverBackground = MetroTheme.ColorTable.ControlHoverColor.MakeFrozenBrush(),
            MouseOverForeground = MetroTheme.ColorTable.ComboBoxTextColor.MakeFrozenBrush(),
            MouseOverBorderBrush = MetroTheme.ColorTable.ControlSelectedColor.MakeFrozenBrush(),
            PressedForeground = MetroTheme.ColorTable.ComboBoxTextColor.MakeFrozenBrush(),
            PressedBackground = MetroTheme.ColorTable.ControlSelectedColor.MakeFrozenBrush(),
            EnabledForeground = MetroTheme.ColorTable.ComboBoxTextColor.MakeFrozenBrush(),
            DisabledForeground = MetroTheme.ColorTable.ComboBoxDisabledTextColor.MakeFrozenBrush(),
            FontFamily = StorylineFonts.DefaultFontFamily
        };

        // Sets only the enabled state, a transparent background with window text color, and leaves
        // BorderThickness unset, unlike every other skin here.
        ListBoxHeaderItemSkin = new ButtonSkin
        {
            EnabledBackground = System.Drawing.Color.Transparent.MakeFrozenBrush(),
            EnabledForeground = MetroTheme.ColorTable.WindowTextColor.MakeFrozenBrush(),
            FontFamily = StorylineFonts.SemiBoldFontFamily
        };

        ListBoxItemFontSize = MetroTheme.DefaultFontSize;

        // Color is aliased to the WPF type, so the System.Drawing color is named in full; the
        // three-argument FromArgb gives an opaque color with alpha 255.
        ComboBoxBorderBrush = System.Drawing.Color.FromArgb(100, 100, 100).MakeFrozenBrush();
        SuperToolTipForegroundBrush = ZaldarenApplication.DarkTextColor.MakeFrozenBrush();
        LabelForegroundBrush = MetroTheme.ColorTable.LabelTextColor.MakeFrozenBrush();
        // Down() and Hover() derive the pressed and hover colors from LabelTextColor before
        // conversion, so all three label brushes follow the same theme color.
        LabelDownForegroundBrush = MetroTheme.ColorTable.LabelTextColor.Down().MakeFrozenBrush();
        LabelHoverForegroundBrush = MetroTheme.ColorTable.LabelTextColor.Hover().MakeFrozenBrush();

        RadioButtonFillBrush = MetroTheme.ColorTable.RadioButtonCheckFillColor.MakeFrozenBrush();

        RadioButtonDisabledFillBrush = MetroTheme.ColorTable.RadioButtonFillColorDisabled.MakeFrozenBrush();

        RadioButtonBorderBrush = MetroTheme.ColorTable.RadioButtonBorderColor.MakeFrozenBrush();

        RadioButtonBorderDisabledBrush = MetroTheme.ColorTable.RadioButtonBorderDisabledColor.MakeFrozenBrush();

        // Colors is aliased to the application's own Colors type, so the WPF Colors class has to
        // be spelled out here.
        FocusHighlightBorder = System.Windows.Media.Colors.Gray.MakeFrozenBrush();

        ListBoxSeparatorBrush =System.Drawing.Color.FromArgb(221, 221, 221).MakeFrozenBrush();

        // Backs both Grey and WindowBorderColor.
        Grey = MetroTheme.ColorTable.WindowBorderColor.MakeFrozenBrush();

        LighterLabelTextColor = MetroTheme.ColorTable.LighterLabelTextColor.MakeFrozenBrush();

        ToolButtonNormalColor = MetroTheme.ColorTable.ToolButtonNormalColor.MakeFrozenBrush();
        ToolButtonHoverColor = MetroTheme.ColorTable.ToolButtonHoverColor.MakeFrozenBrush();
        ToolButtonDownColor = MetroTheme.ColorTable.ToolButtonDownColor.MakeFrozenBrush();
        ToolButtonDisabledColor = MetroTheme.ColorTable.ToolButtonDisabledColor.MakeFrozenBrush();

        CaptionGlyphHoverColor = MetroTheme.ColorTable.CaptionGlyphHoverColor.MakeFrozenBrush();
        CaptionGlyphNormalColor = MetroTheme.ColorTable.CaptionGlyphNormalColor.MakeFrozenBrush();

        ProgressBarForegroundColor = MetroTheme.ColorTable.ProgressBarForegroundColor.MakeFrozenBrush();
        ProgressBarBackgroundColor = MetroTheme.ColorTable.ProgressBarBackgroundColor.MakeFrozenBrush();

        WindowContrastBottomColor = MetroTheme.ColorTable.WindowContrastBottomColor.MakeFrozenBrush();

        WindowColor = MetroTheme.ColorTable.WindowColor.MakeFrozenBrush();

        LabelTextColor = MetroTheme.ColorTable.LabelTextColor.MakeFrozenBrush();

        ComboBoxGroupHeaderColor = MetroTheme.ColorTable.SeparatorLightColor.MakeFrozenBrush();

        // Upper-casing follows the current culture's rules; under Turkish, for example, a
        // lowercase i becomes a dotted capital İ. The texts are fixed at construction, so a
        // culture changed afterwards is not reflected.
        OkText = Resources.OK.ToUpper(CultureInfo.CurrentCulture);
        CancelText = Resources.Cancel.ToUpper(CultureInfo.CurrentCulture);
        RunInBackgroundText = Resources.RunInBackground.ToUpper(CultureInfo.CurrentCulture);
    }

    public double DefaultFontSize { get; }

    public ButtonSkin BlueButtonSkin { get; }
    public ButtonSkin GreyButtonSkin { get; }
    public ButtonSkin SimpleButtonSkin { get; }
    public ButtonSkin AiButtonSkin { get; }
    public ButtonSkin ListBoxItemSkin { get; }
    public Brush FocusHighlightBorder { get; }
    public ButtonSkin ListBoxHeaderItemSkin { get; }
    public double ListBoxItemFontSize { get; }
    public Brush ComboBoxBorderBrush { get; }
    public Brush SuperToolTipForegroundBrush { get; }
    public Brush LabelForegroundBrush { get; }
    public Brush LabelDownForegroundBrush { get; }
    public Brush LabelHoverForegroundBrush { get; }
    public Brush ListBoxSeparatorBrush { get; }
    public Brush RadioButtonBorderDisabledBrush { get; }

    public Brush RadioButtonBorderBrush { get; }
    public Brush RadioButtonDisabledFillBrush { get; }

    public Brush RadioButtonFillBrush { get; }

    public Brush Grey { get; } 
    /// <summary>
    /// Returns the Grey instance itself rather than a new brush.
    /// </summary>
    public Brush WindowBorderColor => Grey;
    public Brush LighterLabelTextColor { get; }

    public Brush ToolButtonNormalColor { get; }
    public Brush ToolButtonHoverColor { get; }
    public Brush ToolButtonDownColor { get; }
    public Brush ToolButtonDisabledColor { get; }

    /// <summary>
    /// Initialized inline, so these brushes are created before the constructor body runs, in
    /// declaration order with the other inline ones.
    /// </summary>
    public Brush CaptionGlyphHoverBackgroundColor { get;  } = MetroTheme.ColorTable.CaptionButtonHoverColor.MakeFrozenBrush();
    public Brush CaptionGlyphPushedBackgroundColor { get; } = MetroTheme.ColorTable.CaptionButtonPushedColor.MakeFrozenBrush();

    /// <summary>
    /// Built straight from a WPF color; FromRgb sets alpha to 255, so the brush is opaque.
    /// </summary>
    public Brush BorderGrey { get; } = System.Windows.Media.Color.FromRgb(172, 172, 172).MakeFrozenBrush();

    public Brush CaptionGlyphHoverColor { get; }
    public Brush CaptionGlyphNormalColor { get; }

    public Brush ComboBoxArrowColor { get; } = MetroTheme.ColorTable.ComboBoxArrowColor.MakeFrozenBrush();

    public Brush ProgressBarForegroundColor { get; }
    public Brush ProgressBarBackgroundColor { get; }

    public Brush WindowContrastBottomColor { get; }

    public Brush ButtonTextDisabledColor { get; } = MetroTheme.ColorTable.ButtonTextDisabledColor.MakeFrozenBrush();

    public Brush WindowColor { get; }

    public Brush LabelTextColor { get; }

    public Brush TextBoxBorderColor { get; } = MetroTheme.ColorTable.TextBoxBorderColor.MakeFrozenBrush();

    public Brush TextBoxBorderColorFocused { get; } = MetroTheme.ColorTable.TextBoxBorderColorFocused.MakeFrozenBrush();

    public Brush ButtonDefaultHoverColor { get; } = MetroTheme.ColorTable.ButtonDefaultHoverColor.MakeFrozenBrush();

    public Brush ControlHoverColor { get; } = MetroTheme.ColorTable.ControlHoverColor.MakeFrozenBrush();

    /// <summary>
    /// ButtonPressedBackgroundColor and BaseColor are two separate brushes made from the same
    /// BaseColor theme color.
    /// </summary>
    public Brush ButtonPressedBackgroundColor { get; } = MetroTheme.ColorTable.BaseColor.MakeFrozenBrush();

    public Brush BaseColor { get; } = MetroTheme.ColorTable.BaseColor.MakeFrozenBrush();

    public Brush ControlSelectedColor { get; } = MetroTheme.ColorTable.ControlSelectedColor.MakeFrozenBrush();

    public Brush MenuItemHeaderBackgroundColor { get; } = MetroTheme.ColorTable.MenuItemHeaderBackgroundColor.MakeFrozenBrush();

    public Brush WindowTitleColor { get; } = MetroTheme.ColorTable.WindowTitleColor.MakeFrozenBrush();

    /// <summary>
    /// Same theme color as Grey and WindowBorderColor, but a distinct brush object.
    /// </summary>
    public Brush DividerColor { get; } = MetroTheme.ColorTable.WindowBorderColor.MakeFrozenBrush();

    public Brush ComboBoxGroupHeaderColor { get; }

    public Brush ErrorListFeedbackCheckedColor { get; } = MetroTheme.ColorTable.ErrorListFeedbackCheckedColor.MakeFrozenBrush();

    /// <summary>
    /// Already upper-cased in the constructor, so views can bind them as they are.
    /// </summary>
    public string OkText { get; }
    public string CancelText { get; }
    public string RunInBackgroundText { get; }
}
