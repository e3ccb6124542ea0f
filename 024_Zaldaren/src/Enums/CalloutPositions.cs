/*
 * Places a callout can take; there are no XML codes, and the members are numbered 0 to 8 in listed
 * order.
 */
namespace Zaldaren.Enums;

public enum CalloutPositions
{
    TopLeft,
    TopRight,
    LeftTop,
    Bottom,
    BottomRight,
    Left,
    Right,
    Top,
    AboveWidth
}
