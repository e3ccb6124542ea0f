using System.Drawing;
using Zaldaren.Drawing.Imaging.Shapes.Records;

namespace Zaldaren.Drawing.Imaging.Shapes.Model;

/// <summary>
/// The fill of a converted shape: none, one colour, or a linear gradient between two colours.
/// </summary>
public class FillModel
{
    public FillType Type { get; set; }

    public Color SolidColor { get; set; }

    /// <summary>The start and end colour of a gradient fill.</summary>
    public Color[]? GradientColors { get; set; }

    /// <summary>The rectangle the gradient runs across (start at its left, end at its right).</summary>
    public RectangleF GradientRectangle { get; set; }

    /// <summary>
    /// No fill, or a solid fill whose colour has no alpha.
    /// </summary>
    public bool IsTransparent => Type == FillType.None || (Type == FillType.Solid && SolidColor.A == 0);

    /// <summary>
    /// The fill an EMF+ brush object paints: null for no brush and for the brush types that are
    /// not parsed (hatch, texture, path gradient).
    /// </summary>
    public static FillModel? GetFillModelFromBrush(EmfPlusBrushRecord? brush)
    {
        switch (brush?.Type)
        {
            case EmfPlusBrushType.BrushTypeSolidColor:
                return new FillModel { Type = FillType.Solid, SolidColor = brush.SolidBrushColor };

            case EmfPlusBrushType.BrushTypeLinearGradient when brush.LinearGradientBrushData != null:
                return new FillModel
                {
                    Type = FillType.Gradient,
                    GradientColors = [brush.LinearGradientBrushData.StartColor, brush.LinearGradientBrushData.EndColor],
                    GradientRectangle = brush.LinearGradientBrushData.RectF,
                };

            default:
                return null;
        }
    }
}
