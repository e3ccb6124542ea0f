/*
 * Converts a System.Drawing color with 0–255 channels into a Direct2D RawColor4 with 0–1 floats;
 * for example, channel 51 becomes 0.2.
 */
namespace Zaldaren.Text.Platform.DirectWrite
{
    internal static class ColorExtensions
    {
        const float OneHundredPercent = 255f;

        public static SharpDX.Mathematics.Interop.RawColor4 ToRawColor4(this System.Drawing.Color color) => new SharpDX.Mathematics.Interop.RawColor4(
            color.R / OneHundredPercent,
            color.G / OneHundredPercent,
            color.B / OneHundredPercent,
            color.A / OneHundredPercent);
    }
}
