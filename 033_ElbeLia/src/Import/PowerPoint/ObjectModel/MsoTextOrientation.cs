/*
 * Text orientation codes 1 to 6 plus -2 for mixed. Zero is unnamed, so a default-initialised field
 * holds no member.
 */
namespace ElbeLia.Import.PowerPoint.ObjectModel;

public enum MsoTextOrientation
{
    msoTextOrientationMixed = -2,

    msoTextOrientationHorizontal = 1,

    msoTextOrientationUpward = 2,

    msoTextOrientationDownward = 3,

    msoTextOrientationVerticalFarEast = 4,

    msoTextOrientationVertical = 5,

    msoTextOrientationHorizontalRotatedFarEast = 6,
}
