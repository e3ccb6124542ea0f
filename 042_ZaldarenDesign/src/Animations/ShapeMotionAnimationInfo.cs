/*
 * Maps each shape motion animation value to a localized string from the project's Resources, with
 * one extension method for a description and one for a name. Both methods switch on the same
 * eleven values and return an empty string for Default. Any value they do not list, such as an
 * integer cast to the enum, makes them throw ArgumentOutOfRangeException.
 */
using System;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Animations;

using Resources = Zaldaren.Design.Properties.Resources;

public static class ShapeMotionAnimationInfo
{
    /// <summary>
    /// Gets the description.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">animation</exception>
    public static string GetDescription(this ShapeMotionAnimation animation)
    {
        switch (animation)
        {
            // Default has no resource key, so it yields an empty string instead of throwing.
            case ShapeMotionAnimation.Default:
                return string.Empty;
            // Lines, Arcs and Turns read the plural keys here, while GetName reads the singular
            // keys for the same three values.
            case ShapeMotionAnimation.Lines:
                return Resources.ShapeMotionAniLines;
            case ShapeMotionAnimation.Arcs:
                return Resources.ShapeMotionAniArcs;
            case ShapeMotionAnimation.Turns:
                return Resources.ShapeMotionAniTurns;
            // From Circle onward, the description and the name come from the same resource key, so
            // both methods return identical text for these values.
            case ShapeMotionAnimation.Circle:
                return Resources.ShapeMotionAniCircle;
            case ShapeMotionAnimation.Square:
                return Resources.ShapeMotionAniSquare;
            case ShapeMotionAnimation.EqualTriangle:
                return Resources.ShapeMotionAniEqTriangle;
            case ShapeMotionAnimation.Trapezoid:
                return Resources.ShapeMotionAniTrapezoid;
            case ShapeMotionAnimation.Freeform:
                return Resources.ShapeMotionAniFreeForm;
            case ShapeMotionAnimation.Scribble:
                return Resources.ShapeMotionAniScribble;
            case ShapeMotionAnimation.Curve:
                return Resources.ShapeMotionAniCurve;
            // Reached by any value outside the eleven listed, for example
            // (ShapeMotionAnimation)99.
            default:
                throw new ArgumentOutOfRangeException(nameof(animation));
        }
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">animation</exception>
    public static string GetName(this ShapeMotionAnimation animation)
    {
        switch (animation)
        {
            case ShapeMotionAnimation.Default:
                return string.Empty;
            // These three cases read ShapeMotionAniLine, ShapeMotionAniArc and ShapeMotionAniTurn,
            // so changing one method's keys leaves the other's text unchanged.
            case ShapeMotionAnimation.Lines:
                return Resources.ShapeMotionAniLine;
            case ShapeMotionAnimation.Arcs:
                return Resources.ShapeMotionAniArc;
            case ShapeMotionAnimation.Turns:
                return Resources.ShapeMotionAniTurn;
            case ShapeMotionAnimation.Circle:
                return Resources.ShapeMotionAniCircle;
            case ShapeMotionAnimation.Square:
                return Resources.ShapeMotionAniSquare;
            case ShapeMotionAnimation.EqualTriangle:
                return Resources.ShapeMotionAniEqTriangle;
            case ShapeMotionAnimation.Trapezoid:
                return Resources.ShapeMotionAniTrapezoid;
            case ShapeMotionAnimation.Freeform:
                return Resources.ShapeMotionAniFreeForm;
            case ShapeMotionAnimation.Scribble:
                return Resources.ShapeMotionAniScribble;
            case ShapeMotionAnimation.Curve:
                return Resources.ShapeMotionAniCurve;
            default:
                throw new ArgumentOutOfRangeException(nameof(animation));
        }
    }
}
