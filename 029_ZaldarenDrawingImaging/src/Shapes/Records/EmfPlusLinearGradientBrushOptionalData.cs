/*
 * Reads the optional tail of a linear gradient brush in a fixed order. First comes a transform
 * matrix if flagged. Then come either preset colors or, when those are absent, horizontal and then
 * vertical blend factors, so preset colors and blend factors are never both read.
 */
using System;
using System.Drawing.Drawing2D;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusLinearGradientBrushOptionalData
{
    public EmfPlusBlendColors BlendColors { get; private set; }
    public EmfPlusBlendFactors BlendFactorsH { get; private set; }
    public EmfPlusBlendFactors BlendFactorsV { get; private set; }
    public Matrix TransformMatrix { get; }
    /// <summary>
    /// Converts atan2 of Elements[2] and Elements[0] to degrees; with both equal to 1 the angle is
    /// 45.
    /// </summary>
    public float Angle => (float)(Math.Atan2(TransformMatrix.Elements[2], TransformMatrix.Elements[0]) * 180 / Math.PI);

    public EmfPlusLinearGradientBrushOptionalData(BinaryReader reader, bool hasBrushDataTransform, bool hasPresetColors, bool hasBlendFactorsH, bool hasBlendFactorsV)
    {
        if (hasBrushDataTransform)
            this.TransformMatrix = RecordDataReaders.ReadMatrix(reader);
        if (hasPresetColors)
        {
            this.BlendColors = new EmfPlusBlendColors(reader);
        }
        else
        {
            if (hasBlendFactorsH)
                this.BlendFactorsH = new EmfPlusBlendFactors(reader);
            if (hasBlendFactorsV)
                this.BlendFactorsV = new EmfPlusBlendFactors(reader);
        }
    }
}
