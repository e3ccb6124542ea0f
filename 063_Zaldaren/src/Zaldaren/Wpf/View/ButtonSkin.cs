/*
 * Holds the brushes for a button's visual states (enabled, disabled, mouse over and pressed), each
 * with background, border and foreground, plus a font family and border thickness. It can be built
 * empty and filled through setters, or filled in one go by the full constructor. Default is a
 * shared, all-magenta instance.
 */
namespace Zaldaren.Wpf.View
{
    using System.Windows;
    using System.Windows.Media;

    public sealed class ButtonSkin : NotifyPropertyChangedSource
    {
        /// <summary>
        /// These are plain auto-properties, so assigning them does not itself raise a
        /// property-changed notification.
        /// </summary>
        public Brush EnabledBackground { get; set; }

        public Brush DisabledBackground { get; set; }

        public Brush EnabledBorderBrush { get; set; }

        public Brush DisabledBorderBrush { get; set; }

        public Brush EnabledForeground { get; set; }

        public Brush DisabledForeground { get; set; }

        public Brush MouseOverBackground { get; set; }

        public Brush MouseOverBorderBrush { get; set; }

        public Brush MouseOverForeground { get; set; }

        public Brush PressedBackground { get; set; }

        public Brush PressedBorderBrush { get; set; }

        public Brush PressedForeground { get; set; }

        public FontFamily FontFamily { get; set; }

        public Thickness BorderThickness { get; set; }

        /// <summary>
        /// Leaves every brush and the font family null and BorderThickness at zero, for
        /// object-initializer style construction.
        /// </summary>
        public ButtonSkin()
        {
        }

        /// <summary>
        /// Parameters map one to one, in order, onto the properties of the same names.
        /// </summary>
        public ButtonSkin(
            Brush enabledBackground,
            Brush disabledBackground,
            Brush enabledBorderBrush,
            Brush disabledBorderBrush,
            Brush enabledForeground,
            Brush disabledForeground,
            Brush mouseOverBackground,
            Brush mouseOverBorderBrush,
            Brush mouseOverForeground,
            Brush pressedBackground,
            Brush pressedBorderBrush,
            Brush pressedForeground,
            FontFamily fontFamily,
            Thickness borderThickness)
        {
            EnabledBackground = enabledBackground;
            DisabledBackground = disabledBackground;
            EnabledBorderBrush = enabledBorderBrush;
            DisabledBorderBrush = disabledBorderBrush;
            EnabledForeground = enabledForeground;
            DisabledForeground = disabledForeground;
            MouseOverBackground = mouseOverBackground;
            MouseOverBorderBrush = mouseOverBorderBrush;
            MouseOverForeground = mouseOverForeground;
            PressedBackground = pressedBackground;
            PressedBorderBrush = pressedBorderBrush;
            PressedForeground = pressedForeground;
            FontFamily = fontFamily;
            BorderThickness = borderThickness;
        }

        /// <summary>
        /// Created once and shared. All twelve brushes are Brushes.Magenta, with the default font
        /// and zero border. Because its setters are public, changing this instance affects every
        /// user of Default.
        /// </summary>
        public static ButtonSkin Default { get; } = new ButtonSkin(Brushes.Magenta, Brushes.Magenta, Brushes.Magenta, Brushes.Magenta, Brushes.Magenta, Brushes.Magenta, Brushes.Magenta, Brushes.Magenta, Brushes.Magenta, Brushes.Magenta, Brushes.Magenta, Brushes.Magenta, Zaldaren.Wpf.Fonts.DefaultFontFamily, new Thickness(0));
    }
}
