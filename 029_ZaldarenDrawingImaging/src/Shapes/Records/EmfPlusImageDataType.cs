namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// The kind of an EMF+ image object (MS-EMFPLUS ImageDataType).
/// </summary>
public enum EmfPlusImageDataType : uint
{
    ImageDataTypeUnknown = 0x00000000,
    ImageDataTypeBitmap = 0x00000001,
    ImageDataTypeMetafile = 0x00000002,
}
