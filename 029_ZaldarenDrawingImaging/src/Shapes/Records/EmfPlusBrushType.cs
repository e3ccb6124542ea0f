namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// The kind of an EMF+ brush object (MS-EMFPLUS BrushType).
/// </summary>
public enum EmfPlusBrushType : uint
{
    BrushTypeSolidColor = 0x00000000,
    BrushTypeHatchFill = 0x00000001,
    BrushTypeTextureFill = 0x00000002,
    BrushTypePathGradient = 0x00000003,
    BrushTypeLinearGradient = 0x00000004,
}
