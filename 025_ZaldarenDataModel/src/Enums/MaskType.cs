/*
 * Mask shapes numbered 1 to 15; 0 names no member, so a default value matches none of them.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum MaskType
    {
        Blinds = 1,
        Box = 2,
        Checkerboard = 3,
        Circle = 4,
        Diamond = 5,
        Dissolve = 6,
        Full = 7,
        Plus = 8,
        Split = 9,
        Wedge = 10,
        Wheel = 11,
        Wipe = 12,
        Strips = 13,
        RandomBars = 14,
        Comb = 15
    }
}
