/*
 * Holds the brushes, font and border thickness used to draw a button in its enabled, disabled,
 * mouse-over and pressed states. The values are plain settable properties. They are filled either
 * one by one after the parameterless constructor or all at once through the full constructor, and
 * Default supplies a complete set.
 */
using System.Windows;
using System.Windows.Media;

namespace Zaldaren.Wpf.View
{

    public sealed class ButtonSkin : NotifyPropertyChangedSource
    {
        /// <summary>
        /// Brushes come in background, border and foreground trios, one trio per state: enabled and
        /// disabled here, then mouse-over and pressed below.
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
        /// Leaves every brush and the font null and BorderThickness at zero, so callers must set
        /// each value they use.
        /// </summary>
        public ButtonSkin()
        {
        }

        /// <summary>
        /// Takes its arguments in the same order the properties are declared.
        /// </summary>
        public ButtonSkin(Brush enabledBackground, Brush disabledBackground, Brush enabledBorderBrush, Brush disabledBorderBrush, Brush enabledForeground, Brush disabledForeground, Brush mouseOverBackground, Brush mouseOverBorderBrush, Brush mouseOverForeground, Brush pressedBackground, Brush pressedBorderBrush, Brush pressedForeground, FontFamily fontFamily, Thickness borderThickness)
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
        /// A single shared instance with every brush set to Magenta, the system default font and no
        /// border. Every access returns the same object.
        /// </summary>
        public static ButtonSkin Default { get; } = new ButtonSkin(
            Brushes.Magenta,
            Brushes.Magenta,
            Brushes.Magenta,
            Brushes.Magenta,
            Brushes.Magenta,
            Brushes.Magenta,
            Brushes.Magenta,
            Brushes.Magenta,
            Brushes.Magenta,
            Brushes.Magenta,
            Brushes.Magenta,
            Brushes.Magenta,
            Fonts.DefaultFontFamily,
            new Thickness(0)
            );
    }
}
