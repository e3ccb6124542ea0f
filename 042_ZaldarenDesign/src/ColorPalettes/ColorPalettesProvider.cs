/*
 * Gives one shared ColorPalettes instance, built on the first access to Current, and the palettes
 * folder path: a "Color Palettes" folder under the version-independent product application data.
 */
using System.IO;

namespace Zaldaren.Design.ColorPalettes
{
    internal static class ColorPalettesProvider
    {
        internal const string ColorPalettesFolderName = "Color Palettes";

        internal static ColorPalettes colorPalettes;

        internal static ColorPalettes Current => colorPalettes ??= new ColorPalettes();

        internal static string ColorPalettesPath => Path.Combine(
            Windows.Forms.Instances.FileEnvironmentSettings.VersionIndependentProductApplicationData,
            ColorPalettesFolderName);
    }
}
