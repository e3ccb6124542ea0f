/*
 * Lists stock cursors; each member except None carries a Resource attribute naming a .cur file.
 */
namespace Zaldaren.Resources
{
    public enum StockCursors
    {
        /// <summary>
        /// None is the only member with no Resource attribute, so it names no cursor file; as the
        /// first member it is 0, the enum's default value.
        /// </summary>
        None,

        /// <summary>
        /// Values follow declaration order, so inserting a member shifts every later value.
        /// </summary>
        [Resource("Crop.cur")]
        Crop,

        [Resource("CropBottomCenter.cur")]
        CropBottomCenter,

        [Resource("CropBottomLeft.cur")]
        CropBottomLeft,

        [Resource("CropBottomRight.cur")]
        CropBottomRight,

        [Resource("CropTopCenter.cur")]
        CropTopCenter,

        [Resource("CropTopLeft.cur")]
        CropTopLeft,

        [Resource("CropTopRight.cur")]
        CropTopRight,

        [Resource("CropLeftMiddle.cur")]
        CropLeftMiddle,

        [Resource("CropRightMiddle.cur")]
        CropRightMiddle,

        [Resource("TextCrossHair.cur")]
        TextCrossHair,

        [Resource("SmallCrossHair.cur")]
        SmallCrossHair,

        [Resource("SetTransparentColor.cur")]
        SetTransparentColor,

        [Resource("FormatPainter.cur")]
        FormatPainter,

        [Resource("FormatTextPainter.cur")]
        FormatTextPainter,

        [Resource("RoundCorner.cur")]
        RoundCorner
    }
}
