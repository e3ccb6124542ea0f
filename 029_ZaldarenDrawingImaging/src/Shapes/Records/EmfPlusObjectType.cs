namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// The kind of an EMF+ object record (MS-EMFPLUS ObjectType).
/// </summary>
public enum EmfPlusObjectType : uint
{
    Invalid = 0x00,
    Brush = 0x01,
    Pen = 0x02,
    Path = 0x03,
    Region = 0x04,
    Image = 0x05,
    Font = 0x06,
    StringFormat = 0x07,
    ImageAttributes = 0x08,
    CustomLineCap = 0x09,
}
