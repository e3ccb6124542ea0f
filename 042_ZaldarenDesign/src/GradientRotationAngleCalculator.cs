using Zaldaren.Drawing;

namespace Zaldaren.Design;

/// <summary>
/// Rotates a gradient angle with a shape based on user settings.
/// </summary>
/// <param name="shapeRotation">Shape's rotation angle.</param>
/// <param name="gradientAngle">Flat (i.e. non-rotated) gradient angle.</param>
/// <param name="rotateWithShape">Overall setting for whether the gradient angle rotates with the shape or not.</param>
/// <param name="rotateWithShapeOverride">Overriding value for whether the gradient angle rotates with the shape or not. Overrides rotateWithShape if set.</param>
internal sealed class GradientRotationAngleCalculator
{
	private readonly bool rotateWithShape;
	private readonly bool? rotateWithShapeOverride;
	private readonly float shapeRotation;
	private readonly float gradientAngle;

	internal GradientRotationAngleCalculator(float shapeRotation,
		float gradientAngle,
		bool rotateWithShape,
		bool? rotateWithShapeOverride = null)
	{
		this.shapeRotation = shapeRotation;
		this.gradientAngle = gradientAngle;
		this.rotateWithShape = rotateWithShape;
		this.rotateWithShapeOverride = rotateWithShapeOverride;
	}

	internal float CalculateRotatedGradientAngle()
	{
		return CalculateRotatedGradientAngle(gradientAngle, shapeRotation, rotateWithShape, rotateWithShapeOverride);
	}

	/// <summary>
	/// When the rotation doesn't apply, the flat gradient angle is returned unchanged.
	/// </summary>
	internal static float CalculateRotatedGradientAngle(float gradientAngle,
		float shapeRotation,
		bool rotateWithShape,
		bool? rotateWithShapeOverride = null)
	{
		if (ShouldRotateWithShape(shapeRotation, rotateWithShape, rotateWithShapeOverride))
		{
			// The shape rotation is subtracted from the gradient angle. For example, a 90 degree
			// gradient on a shape turned 30 degrees gives 60.
			return gradientAngle - shapeRotation;
		}

		return gradientAngle;
	}

	/// <summary>
	/// Returns true only when the shape is rotated and either the overall setting is off or the
	/// override is false. With an override set, a true override still gives false whenever the
	/// overall setting is on.
	/// </summary>
	internal static bool ShouldRotateWithShape(float shapeRotation, bool rotateWithShape, bool? rotateWithShapeOverride = null)
	{
		if (rotateWithShapeOverride != null)
		{
			return !rotateWithShape || !rotateWithShapeOverride.Value ? shapeRotation != 0f : false;
		}

		return !rotateWithShape ? shapeRotation != 0f : false;
	}
}
