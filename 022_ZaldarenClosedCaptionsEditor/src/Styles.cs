/*
 * Static catalogue of the brushes and colours the editor draws with, exposed as get-only
 * properties so XAML and code share one instance of each. Every value is created once, when the
 * class is first used, and the same object is returned on each access. Most members are WPF
 * brushes. WaveformColor is a System.Drawing.Color because the waveform is drawn with
 * System.Drawing pens.
 */
using System.Windows;
using System.Windows.Media;

namespace Zaldaren.ClosedCaptionsEditor
{
    public static class Styles
    {
        /// <summary>
        /// Members taken from Brushes are frozen by WPF and cannot be changed. The SolidColorBrush
        /// objects built in this class are not frozen here, so changing one's Color would change it
        /// at every place that uses it.
        /// </summary>
        public static Brush White { get; } = Brushes.White;
        public static Brush Black { get; } = Brushes.Black;
        public static Brush CaptionPreviewBackground { get; } = new SolidColorBrush(Color.FromRgb(49, 55, 58));
        
        public static Brush LightGray1 { get; } = new SolidColorBrush(Color.FromRgb(226, 229, 231));
        public static Brush LightGray2 { get; } = new SolidColorBrush(Color.FromRgb(193, 203, 210));
        public static Brush PlayheadBrush { get; } = new SolidColorBrush(Color.FromRgb(20, 134, 214));
        public static Brush UnselectedCaptionBrush { get; } = new SolidColorBrush(Color.FromRgb(236, 236, 236));
        public static Brush SelectedCaptionBorderBrush { get; } = new SolidColorBrush(Color.FromRgb(74, 74, 74));
        public static Brush UnselectedCaptionBorderBrush { get; } = new SolidColorBrush(Color.FromRgb(205, 214, 220));
        public static Brush StatusBarBackground { get; } = new SolidColorBrush(Color.FromRgb(241, 245, 247));
        public static Brush StatusBarForeground { get; } = new SolidColorBrush(Color.FromRgb(85, 103, 110));
        public static Brush SliderColor { get; } = new SolidColorBrush(Color.FromRgb(172, 169, 177));
        public static Brush RulerBackgroundBrush { get; } = new SolidColorBrush(Color.FromRgb(242, 245, 247));

        public static Brush ExcessTimelineOverlay { get; } = Brushes.Gray;
        public static Brush GridSplitterBackground { get; } = Brushes.Gray;

        public static Brush CompletedCaptionBackground { get; } = new SolidColorBrush(Color.FromRgb(85, 85, 85));
        public static Brush CaptionPlaceholderTextColor { get; } = new SolidColorBrush(Color.FromRgb(162, 162, 162));
        public static Brush SelectedCaptionColor { get; } = new SolidColorBrush(Color.FromRgb(74, 144, 226));
        /// <summary>
        /// Feeds the System.Drawing pens in WaveformRenderer, so it stays a GDI+ colour rather than
        /// a WPF brush.
        /// </summary>
        public static System.Drawing.Color WaveformColor { get; } = System.Drawing.Color.FromArgb(97, 97, 97);
        /// <summary>
        /// From here on most properties are typed SolidColorBrush or LinearGradientBrush rather
        /// than Brush, so callers can read Color or the gradient settings without a cast.
        /// </summary>
        public static SolidColorBrush MediaPlayerBackgroundBrush { get; } = new SolidColorBrush(Color.FromRgb(247, 247, 247));
        public static SolidColorBrush RibbonNavigationBackground { get; } = new SolidColorBrush(Colors.Ivory);
        public static SolidColorBrush RibbonNavigationBorder { get; } = new SolidColorBrush(Color.FromRgb(209, 208, 190));
        public static SolidColorBrush RibbonNavigationForeground { get; } = new SolidColorBrush(Color.FromRgb(136, 133, 111));
        public static SolidColorBrush RibbonNavigationAccent { get; } = new SolidColorBrush(Color.FromRgb(231, 232, 214));

        public static SolidColorBrush WaveformOverlay { get; } = Brushes.LightBlue;

        public static SolidColorBrush ApproveAiSparkleColor { get; } = new SolidColorBrush(Color.FromRgb(0, 175, 240));
        /// <summary>
        /// With MappingMode set to Absolute, the two points are coordinates in the painted
        /// element's own space rather than fractions of its bounds, so the gradient does not
        /// stretch with the element's size.
        /// </summary>
        public static LinearGradientBrush GenerateAiSparkleColor { get; } = new LinearGradientBrush(Color.FromRgb(27, 184, 251), Color.FromRgb(173, 0, 255), new Point(16.7302, -5.05686), new Point(-5.05686, 20.2446)) { MappingMode = BrushMappingMode.Absolute };
    }
}
