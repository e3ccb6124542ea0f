/*
 * Builds the brushes, font size and button captions that the storyline wizard's WPF views bind to.
 * Most brushes are converted from the Metro theme's color table when an instance is constructed,
 * so they keep whatever theme was current at that moment. A few brushes come from fixed colors or
 * the trigger list styles through property initializers, which run before the constructor body.
 * Every property is get-only and set once, and each brush comes from a MakeFrozenBrush call except
 * NumericUpDownButtonBorderColor, which is assigned from Colors.DarkGray directly.
 */
using System.Drawing;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Wpf;
using Zaldaren.Windows.Forms.Metro;
using System.Globalization;

using WpfColor = System.Windows.Media.Color;

using WpfBrush = System.Windows.Media.Brush;

namespace ElbeLia.Triggers.Internal.View
{
    public class StorylineWizardStyleResources : NotifyPropertyChangedSource
    {
        public StorylineWizardStyleResources()
        {
            var colorTable = MetroTheme.ColorTable;
            WindowContrastBottomColor = colorTable.WindowContrastBottomColor.MakeFrozenBrush();
            // The hover background takes the caption button's pushed color, not a hover color. The
            // cast is needed because these caption members are read through the ICaptionColors
            // interface.
            CaptionGlyphHoverBackgroundColor = ((ICaptionColors) colorTable).CaptionButtonPushedColor.MakeFrozenBrush();
            CaptionGlyphHoverColor = ((ICaptionColors)colorTable).CaptionGlyphHoverColor.MakeFrozenBrush();
            CaptionGlyphNormalColor = ((ICaptionColors)colorTable).CaptionGlyphNormalColor.MakeFrozenBrush();
            Grey = MetroTheme.ColorTable.WindowBorderColor.MakeFrozenBrush();
            NumericUpDownButtonColor = MetroTheme.ColorTable.NumericUpDownButtonColor.MakeFrozenBrush();
            NumericUpDownButtonHoverColor = MetroTheme.ColorTable.NumericUpDownButtonHoverColor.MakeFrozenBrush();
            NumericUpDownButtonDownColor = MetroTheme.ColorTable.NumericUpDownButtonDownColor.MakeFrozenBrush();
            // Unlike its neighbours, this value is not read from the theme, so it stays the same
            // whichever theme is active.
            NumericUpDownButtonBorderColor = Colors.DarkGray;
            NumericUpDownButtonArrowColor = MetroTheme.ColorTable.LabelTextColor.MakeFrozenBrush();
            CheckBoxBorderColor = MetroTheme.ColorTable.CheckBoxInactiveColor.MakeFrozenBrush();
            CheckBoxCheckColor = MetroTheme.ColorTable.CheckBoxActiveColor.MakeFrozenBrush();
            CheckBoxBackgroundColor = MetroTheme.ColorTable.CheckBoxBackground.MakeFrozenBrush();
            BaseColor = MetroTheme.ColorTable.BaseColor.MakeFrozenBrush();

            // Uppercasing uses the current culture, so casing rules specific to the user's
            // language apply to these captions.
            OkText = Zaldaren.Wpf.Properties.Resources.OK.ToUpper(CultureInfo.CurrentCulture);
            CancelText = Zaldaren.Wpf.Properties.Resources.Cancel.ToUpper(CultureInfo.CurrentCulture);
            // The Back caption comes from this assembly's own resources and is not uppercased,
            // unlike OK and Cancel.
            BackText = Properties.Resources.Back;
        }

        public WpfBrush Grey { get; }
        /// <summary>
        /// A fixed mid grey (172, 172, 172) that does not follow the theme, unlike Grey, which
        /// takes the theme's window border color.
        /// </summary>
        public WpfBrush BorderGrey { get; } = Colors.MakeFrozenBrush(WpfColor.FromRgb(172, 172, 172));
        public WpfBrush NormalText { get; } = TriggersListStyles.ItemFontColor.MakeFrozenBrush();
        public WpfBrush AddButtonText { get; } = TriggersListStyles.WizardCreateColor.MakeFrozenBrush();

        public WpfBrush DropSeparatorFillColor { get; } = System.Drawing.Color.RoyalBlue.MakeFrozenBrush();

        public WpfBrush CaptionGlyphNormalColor { get; }
        public WpfBrush CaptionGlyphHoverColor { get; }
        public WpfBrush CaptionGlyphHoverBackgroundColor { get; }
        public WpfBrush WindowContrastBottomColor { get; }
        public WpfBrush NumericUpDownButtonColor { get; }
        public WpfBrush NumericUpDownButtonHoverColor { get; }
        public WpfBrush NumericUpDownButtonDownColor { get; }
        public WpfBrush NumericUpDownButtonBorderColor { get; }
        public WpfBrush NumericUpDownButtonArrowColor { get; }
        public WpfBrush CheckBoxBorderColor { get; }
        public WpfBrush CheckBoxCheckColor { get; }
        public WpfBrush CheckBoxBackgroundColor { get; }

        public WpfBrush BaseColor { get; }
        /// <summary>
        /// WPF reads font sizes in device-independent units, so 14 is independent of screen DPI.
        /// </summary>
        public double FontSize { get; } = 14;
        public string OkText { get; }
        public string CancelText { get; }
        public string BackText { get; }
    }
}
