namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// How an EMF+ bitmap object holds its pixels (MS-EMFPLUS BitmapDataType).
/// </summary>
public enum EmfPlusBitmapDataType : uint
{
    BitmapDataTypePixel = 0x00000000,
    BitmapDataTypeCompressed = 0x00000001,
}
