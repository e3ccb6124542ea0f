namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// The cap of the dashes of an EMF+ dashed line (MS-EMFPLUS DashedLineCapType).
/// </summary>
public enum EmfPlusDashedLineCapType : uint
{
    Flat = 0x00000000,
    Round = 0x00000002,
    Triangle = 0x00000003,
}
