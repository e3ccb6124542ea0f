namespace Zaldaren.Drawing
{
    /// <summary>
    /// Converts horizontal lengths between twips (1440 an inch) and pixels of the screen, at the
    /// screen's resolution.
    /// </summary>
    public static class Twips
    {
        private const float TwipsPerInch = 1440f;

        public static float PixelsPerInchX => (float)DisplayUnit.PixelsPerInch;

        public static float ToPixelX(float twips) => twips * PixelsPerInchX / TwipsPerInch;

        public static float ToTwipX(float pixels) => pixels * TwipsPerInch / PixelsPerInchX;

        public static float ToScreenPixelX(float twips) => ToPixelX(twips);

        public static float ToScreenTwipX(float pixels) => ToTwipX(pixels);
    }
}
