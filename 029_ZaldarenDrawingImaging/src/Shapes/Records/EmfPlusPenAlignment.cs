namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// Where an EMF+ pen draws relative to the line (MS-EMFPLUS PenAlignment).
/// </summary>
public enum EmfPlusPenAlignment : uint
{
    Center = 0x00000000,
    Inset = 0x00000001,
    Left = 0x00000002,
    Outset = 0x00000003,
    Right = 0x00000004,
}
