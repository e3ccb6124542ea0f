namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// The unit of EMF+ measures (MS-EMFPLUS UnitType).
/// </summary>
public enum EmfPlusUnitType : uint
{
    World = 0x00,
    Display = 0x01,
    Pixel = 0x02,
    Point = 0x03,
    Inch = 0x04,
    Document = 0x05,
    Millimeter = 0x06,
}
