/*
 * Names ways to combine source and destination pixels: raster operations first, then blend modes.
 */
namespace Zaldaren.Drawing.Imaging
{
    public enum BlendOperation
    {
        /// <summary>
        /// Values are implicit and follow declaration order from zero, so inserting a member
        /// renumbers every later one.
        /// </summary>
        SourceCopy, MergePaint, NotSourceErase, SourceAnd, SourceErase,
        SourceInvert, SourcePaint,

        Darken, 
        Multiply, 
        ColorBurn, 
        Lighten,
        Screen, 
        ColorDodge, 
        Overlay, 
        SoftLight,
        HardLight, 
        PinLight, 
        Difference, 
        Exclusion,
        Hue, 
        Saturation, 
        Color, 
        Luminosity
    }
}
