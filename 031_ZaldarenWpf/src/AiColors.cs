/*
 * Builds a fixed palette of shared, frozen WPF brushes once, in the static constructor, from
 * private Color properties. Solid translucent black and white colors become solid brushes through
 * Colors.MakeFrozenBrush. Each Ai level pairs the same-numbered purple and blue into a two-stop
 * gradient through CreateFrozenAiGradient. Because every brush is frozen and exposed through a
 * get-only property, callers can share them across threads but cannot modify them.
 */
using System.Windows.Media;

namespace Zaldaren.Wpf
{
    public static class AiColors
    {
        /// <summary>
        /// Alpha runs from 0 to 255, so the number in each name is the opacity percent: 8/255 ≈ 3%,
        /// 13 ≈ 5%, 26 ≈ 10%, 51 = 20% and 77 ≈ 30%.
        /// </summary>
        private static Color AlphaBlack03Color => Color.FromArgb(8, 0, 0, 0); // #08000000
        private static Color AlphaBlack05Color => Color.FromArgb(13, 0, 0, 0); // #0d000000
        private static Color AlphaBlack10Color => Color.FromArgb(26, 0, 0, 0); // #1a000000
        private static Color AlphaBlack20Color => Color.FromArgb(51, 0, 0, 0); // #33000000
        private static Color AlphaBlack30Color => Color.FromArgb(77, 0, 0, 0); // #4d000000
        private static Color MonoWhiteColor => Color.FromRgb(255, 255, 255); // #FFFFFF
        /// <summary>
        /// An alpha of 204 (hex CC) is 204/255 = 80% opacity.
        /// </summary>
        private static Color AlphaWhite80Color => Color.FromArgb(204, 255, 255, 255); // #FFFFFF //CC
        private static Color Purple100Color => Color.FromRgb(239, 204, 255); // #EFCCFF
        private static Color Purple200Color => Color.FromRgb(156, 21, 255); // #9C15FF
        private static Color Purple400Color => Color.FromRgb(93, 54, 104); // #5D3668
        private static Color Purple500Color => Color.FromRgb(55, 0, 63); // #37003F
        private static Color Purple600Color => Color.FromRgb(39, 0, 44); // #27002C
        private static Color Blue100Color => Color.FromRgb(210, 241, 254); // #D2F1FE
        private static Color Blue200Color => Color.FromRgb(30, 180, 251); // #1EB4FB
        private static Color Blue400Color => Color.FromRgb(54, 100, 140); // #36648C
        private static Color Blue500Color => Color.FromRgb(0, 66, 115); // #004273
        private static Color Blue600Color => Color.FromRgb(1, 42, 72); // #012A48

        public static Brush AlphaBlack03 { get; }
        public static Brush AlphaBlack05 { get; }
        public static Brush AlphaBlack10 { get; }
        public static Brush AlphaBlack20 { get; }
        public static Brush AlphaBlack30 { get; }
        public static Brush MonoWhite { get; }
        public static Brush AlphaWhite80 { get; }
        public static Brush Ai100 { get; }
        public static Brush Ai200 { get; }
        public static Brush Ai400 { get; }
        public static Brush Ai500 { get; }
        public static Brush Ai600 { get; }

        /// <summary>
        /// Runs once, before any member of the class is first used; the get-only brush properties
        /// can be assigned only here.
        /// </summary>
        static AiColors()
        {
            AlphaBlack03 = Colors.MakeFrozenBrush(AlphaBlack03Color);
            AlphaBlack05 = Colors.MakeFrozenBrush(AlphaBlack05Color);
            AlphaBlack10 = Colors.MakeFrozenBrush(AlphaBlack10Color);
            AlphaBlack20 = Colors.MakeFrozenBrush(AlphaBlack20Color);
            AlphaBlack30 = Colors.MakeFrozenBrush(AlphaBlack30Color);
            MonoWhite = Colors.MakeFrozenBrush(MonoWhiteColor);
            AlphaWhite80 = Colors.MakeFrozenBrush(AlphaWhite80Color);

            Ai100 = CreateFrozenAiGradient(Purple100Color, Blue100Color);
            Ai200 = CreateFrozenAiGradient(Purple200Color, Blue200Color);
            Ai400 = CreateFrozenAiGradient(Purple400Color, Blue400Color);
            Ai500 = CreateFrozenAiGradient(Purple500Color, Blue500Color);
            Ai600 = CreateFrozenAiGradient(Purple600Color, Blue600Color);
        }

        private static LinearGradientBrush CreateFrozenAiGradient(Color purple, Color blue)
        {
            // The second argument is the gradient angle in degrees, so 2.0 gives an almost
            // horizontal purple-to-blue sweep. Outside the stops at about 1.2% and 95.9% of the
            // length, the brush pads with the nearest stop's color.
            var brush = new LinearGradientBrush(new GradientStopCollection(new[]
                {
                    new GradientStop(purple, 0.0118),
                    new GradientStop(blue, 0.9586)
                }), 2.0);

            // Freezing makes the brush immutable, so one instance can be returned to every caller
            // and used from any thread.
            brush.Freeze();
            return brush;
        }
    }
}
