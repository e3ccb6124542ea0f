using System;

namespace Zaldaren.Drawing.Imaging
{
    /// <summary>
    /// Undefined is 0 while None is the 0x1 bit, so the two differ. HasFlag(Undefined) is true for
    /// every value. Sides is 0x3C, Corners is 0x3C0, Resize both (0x3FC), and Frame starts at 0x400.
    /// </summary>
    [Flags]
    public enum Handles
    {
        Undefined = 0x00000000,
        None = 0x00000001,

        Center = 0x00000002,

        SideL = 0x00000004,
        SideR = 0x00000008,
        SideLR = SideL | SideR,

        SideT = 0x00000010,
        SideB = 0x00000020,
        SideTB = SideT | SideB,

        Sides = SideLR | SideTB,

        CornerTL = 0x00000040,
        CornerTR = 0x00000080,
        CornerBL = 0x00000100,
        CornerBR = 0x00000200,

        Corners = CornerTL | CornerTR | CornerBL | CornerBR,

        Resize = Sides | Corners,

        TopLeft = CornerTL,
        BottomLeft = CornerBL,
        BottomRight = CornerBR,

        Frame = 1 << 10,
        Rotation = 1 << 11,
        Vertex = 1 << 12,
        Inline = 1 << 13,
        Adorners = 1 << 14,
        ShowAlternateHandles = 1 << 15,
        FixAspectRatio = 1 << 16,
        MakeReturn = 1 << 17,
        Open = 1 << 18,
        MoveableGrid = 1 << 19,
        Selected = 1 << 20,
        Crop = 1 << 21
    };
}
