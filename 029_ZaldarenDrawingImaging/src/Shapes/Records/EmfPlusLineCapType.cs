namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// The cap at the end of an EMF+ line (MS-EMFPLUS LineCapType).
/// </summary>
public enum EmfPlusLineCapType : uint
{
    Flat = 0x00000000,
    Square = 0x00000001,
    Round = 0x00000002,
    Triangle = 0x00000003,
    NoAnchor = 0x00000010,
    SquareAnchor = 0x00000011,
    RoundAnchor = 0x00000012,
    DiamondAnchor = 0x00000013,
    ArrowAnchor = 0x00000014,
    AnchorMask = 0x000000F0,
    Custom = 0x000000FF,
}
