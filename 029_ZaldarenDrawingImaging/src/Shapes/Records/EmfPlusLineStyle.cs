namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// The dash style of an EMF+ line (MS-EMFPLUS LineStyle).
/// </summary>
public enum EmfPlusLineStyle : uint
{
    Solid = 0x00000000,
    Dash = 0x00000001,
    Dot = 0x00000002,
    DashDot = 0x00000003,
    DashDotDot = 0x00000004,
    Custom = 0x00000005,
}
