/*
 * Generates a palette from the 4:3 and 16:9 thumbnail lists and returns nothing.
 */
using System.Collections.Generic;
using System.Drawing;

namespace ElbeLia.Packaging.Templates.Model;

internal interface IThumbnailPaletteGenerator
{
    void GeneratePalette(
        IList<Image> fourThreeThumbnails,
        IList<Image> sixteenNineThumbnails);
}
