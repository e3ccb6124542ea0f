using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// Parses linear gradient brush data: fixed fields come first, then optional blocks selected by
/// DataFlags.
/// </summary>
public class EmfPlusLinearGradientBrushData
{
    /// <summary>
    /// Bit 0x01 is not tested, so it never selects an optional block here.
    /// </summary>
    private const uint BrushDataTransform = 0x00000002;
    private const uint BrushDataPresetColors = 0x00000004;
    private const uint BrushDataBlendFactorsH = 0x00000008;
    private const uint BrushDataBlendFactorsV = 0x00000010;
    public WrapMode WrapMode { get; private set; }
    /// <summary>
    /// Specifies a rectangle that defines the linear gradient. 
    /// A linear gradient defines a blend of colors across the gradient. The blend follows a line that is perpendicular to the boundary at an angle defined by the element in this object.
    /// </summary>
    public RectangleF RectF { get; private set; }
    public Color StartColor { get; private set; }
    public Color EndColor { get; private set; }
    public uint DataFlags { get; }
    /// <summary>
    /// This optional object defines the blending series to be used.
    /// </summary>
    public EmfPlusLinearGradientBrushOptionalData OptionalData { get; private set; }
    public bool HasBrushDataTransform => (DataFlags & BrushDataTransform) == BrushDataTransform;
    public bool HasPresetColors => (DataFlags & BrushDataPresetColors) == BrushDataPresetColors;
    public bool HasBlendFactorsH => (DataFlags & BrushDataBlendFactorsH) == BrushDataBlendFactorsH;
    public bool HasBlendFactorsV => (DataFlags & BrushDataBlendFactorsV) == BrushDataBlendFactorsV;

    public EmfPlusLinearGradientBrushData(BinaryReader reader)
    {
        DataFlags = reader.ReadUInt32();
        WrapMode = (WrapMode)reader.ReadInt32();
        RectF = RecordDataReaders.ReadEmfPlusRectF(reader);
        StartColor = RecordDataReaders.ReadEmfPlusARGB(reader);
        EndColor = RecordDataReaders.ReadEmfPlusARGB(reader);
        // Two 32-bit fields after the colors are skipped; they must still be consumed so the
        // optional data starts at the right offset.
        reader.ReadInt32();
        reader.ReadInt32();
        // The optional data object is only created when at least one of the four bits is set;
        // otherwise OptionalData stays null.
        if (this.HasBrushDataTransform || this.HasPresetColors || this.HasBlendFactorsH || this.HasBlendFactorsV)
            this.OptionalData = new EmfPlusLinearGradientBrushOptionalData(reader, this.HasBrushDataTransform, this.HasPresetColors, this.HasBlendFactorsH, this.HasBlendFactorsV);
    }
}
