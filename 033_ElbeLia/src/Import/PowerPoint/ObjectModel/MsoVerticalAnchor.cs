/*
 * Vertical anchor codes 1 to 5 from top to bottom, each baseline variant after its plain anchor,
 * plus -2 for mixed.
 */
namespace ElbeLia.Import.PowerPoint.ObjectModel;

public enum MsoVerticalAnchor
{
    msoVerticalAnchorMixed = -2,

    msoAnchorTop = 1,

    msoAnchorTopBaseline = 2,

    msoAnchorMiddle = 3,

    msoAnchorBottom = 4,

    msoAnchorBottomBaseLine = 5,
}
