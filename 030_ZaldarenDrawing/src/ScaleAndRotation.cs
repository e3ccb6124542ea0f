using System;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace Zaldaren.Drawing;

/// <summary>
/// Holds an optional scale matrix and a rotation in degrees. It keeps a reference to the matrix it
/// is given rather than a copy.
/// </summary>
public class ScaleAndRotation
{
    private readonly Matrix scale;
    private readonly float rotation;

    // We shouldn't rotate to slight, because rounding errors are bad
    // when working with paths. So we if the rotation is not enough,
    // we avoid rotating.
    private const float RotationComparisonEpsilon = 0.001f;

    public ScaleAndRotation(Matrix scale, float rotation)
    {
        this.scale = scale;
        this.rotation = rotation;
    }

    public ScaleAndRotation(float rotation)
        : this(null, rotation)
    {
    }

    public ScaleAndRotation(Matrix scale)
        : this(scale, 0)
    {
    }

    public Matrix Scale => this.scale;

    public float Rotation => this.rotation;

    /// <summary>
    /// Starts from a clone of the scale, or the identity when there is none, so the stored matrix
    /// is never changed. The caller must dispose the result.
    /// </summary>
    public Matrix BuildScaleAndRotationMatrix(PointF rotationPoint)
    {
        var result = this.scale != null ? this.scale.Clone() : new Matrix();

        if (Math.Abs(this.rotation) > RotationComparisonEpsilon)
        {
            result.RotateAt(this.rotation, rotationPoint);
        }

        return result;
    }
}
