namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// The kind of data of an EMF+ custom line cap (MS-EMFPLUS CustomLineCapDataType).
/// </summary>
public enum EmfPlusCustomLineCapDataType : uint
{
    Default = 0x00000000,
    AdjustableArrow = 0x00000001,
}
