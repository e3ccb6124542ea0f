/*
 * Eight crop anchors: three along the bottom, three along the top, plus left and right middle.
 */
namespace Zaldaren.Design.Shapes;

public enum PictureCrop
{
    CropBottomCenter,
    CropBottomLeft,
    CropBottomRight,
    CropTopCenter,
    CropTopLeft,
    CropTopRight,
    CropLeftMiddle,
    CropRightMiddle,
}
