/*
 * Describes a point set of two anchors and two control points, marked as either a line or a curve.
 */
using Zaldaren.Bridgewater.Player.Animations;

namespace Zaldaren.Animations.Internal;

internal interface ICoordinates
{
    bwVarPoint AnchorA { get; }

    bwVarPoint AnchorB { get; }

    bwVarPoint ControlA { get; }

    bwVarPoint ControlB { get; }

    PointSetType CoordinatesType { get; }
}

/// <summary>
/// Members start at 1, so the default value 0 matches neither member.
/// </summary>
internal enum PointSetType
{
    Line = 1,
    Curve = 2
}
