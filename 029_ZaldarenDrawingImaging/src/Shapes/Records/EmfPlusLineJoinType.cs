namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// How an EMF+ pen joins two lines (MS-EMFPLUS LineJoinType).
/// </summary>
public enum EmfPlusLineJoinType : uint
{
    Miter = 0x00000000,
    Bevel = 0x00000001,
    Round = 0x00000002,
    MiterClipped = 0x00000003,
}
