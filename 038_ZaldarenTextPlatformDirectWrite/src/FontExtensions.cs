/*
 * Keys a font cache by a DirectWrite font's family name and a GDI-style FontStyle, so layout fonts
 * can be fetched and stored per size. The family name is chosen for the current thread's culture.
 * The style adds Bold for weights at or above bold to Regular or Italic.
 */
using System;
using DW = SharpDX.DirectWrite;

namespace Zaldaren.Text.Platform.DirectWrite
{
    internal static class FontExtensions
    {
        public static object GetLayoutFont(this DW.Font font, float fontSizeEm, IFontCache fontCache)
            => fontCache.GetLayoutFont(GetFontFamily(font), fontSizeEm, GetFontStyle(font));

        public static void CacheLayoutFont(this DW.Font font, IDisposable layoutFont, float fontSizeEm, IFontCache fontCache)
            => fontCache.CacheLayoutFont(GetFontFamily(font), fontSizeEm, GetFontStyle(font), layoutFont);

        private static string GetFontFamily(this DW.Font font)
        {
            // The family and its name list are released once the string has been read.
            using (var fontFamily = font.FontFamily)
            using (var localizedFontFamilyNames = fontFamily.FamilyNames)
            {
                return Drawing.DirectWrite.DirectWrite.GetStringForLocale(
                    localizedFontFamilyNames,
                    System.Threading.Thread.CurrentThread.CurrentCulture.Name);
            }
        }

        private static System.Drawing.FontStyle GetFontStyle(this DW.Font font)
        {
            var weightStyle = font.Weight >= DW.FontWeight.Bold ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular;
            switch (font.Style)
            {
                case DW.FontStyle.Normal:
                    return System.Drawing.FontStyle.Regular | weightStyle;
                case DW.FontStyle.Oblique:
                // Oblique is treated as italic.
                case DW.FontStyle.Italic:
                    return System.Drawing.FontStyle.Italic | weightStyle;
                default:
                    // Any other style throws, with the style's name as the message.
                    throw new ArgumentOutOfRangeException($"{font.Style}");
            }
        }
    }
}
