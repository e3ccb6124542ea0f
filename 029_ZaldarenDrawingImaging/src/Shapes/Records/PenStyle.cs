namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// The PenStyle flags of an EMF pen (MS-EMF 2.1.25): a line style in the low four bits, the end
/// cap in bits 8-11, the join in bits 12-15 and cosmetic or geometric in bits 16-19; the zero value
/// of each part (solid, round cap, round join, cosmetic) is set when its bits are clear.
/// </summary>
public readonly struct PenStyle
{
    private const uint StyleMask = 0x0000000F;
    private const uint EndcapMask = 0x00000F00;
    private const uint JoinMask = 0x0000F000;
    private const uint TypeMask = 0x000F0000;

    public PenStyle(uint value)
    {
        Value = value;
    }

    public uint Value { get; }

    public bool HasSolid => (Value & StyleMask) == 0x0;
    public bool HasDash => (Value & StyleMask) == 0x1;
    public bool HasDot => (Value & StyleMask) == 0x2;
    public bool HasDashDot => (Value & StyleMask) == 0x3;
    public bool HasDashDotDot => (Value & StyleMask) == 0x4;
    public bool HasNull => (Value & StyleMask) == 0x5;
    public bool HasInsideFrame => (Value & StyleMask) == 0x6;
    public bool HasUserStyle => (Value & StyleMask) == 0x7;
    public bool HasAlternate => (Value & StyleMask) == 0x8;

    public bool HasEndcapRound => (Value & EndcapMask) == 0x000;
    public bool HasEndcapSquare => (Value & EndcapMask) == 0x100;
    public bool HasEndcapFlat => (Value & EndcapMask) == 0x200;

    public bool HasJoinRound => (Value & JoinMask) == 0x0000;
    public bool HasJoinBevel => (Value & JoinMask) == 0x1000;
    public bool HasJoinMiter => (Value & JoinMask) == 0x2000;

    public bool HasCosmetic => (Value & TypeMask) == 0x00000;
    public bool HasGeometric => (Value & TypeMask) == 0x10000;
}
