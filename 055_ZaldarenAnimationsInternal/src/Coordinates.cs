namespace Zaldaren.Animations.Internal;

using System.Drawing;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;

/// <summary>
/// Represents a collection of variable points used to define a line or bezier curve.
/// </summary>
internal class Coordinates : ICoordinates
{
    private readonly bwVarPoint anchorA;
    private readonly bwVarPoint anchorB;
    private readonly bwVarPoint controlA;
    private readonly bwVarPoint controlB;
    private PointSetType pointSetType;

    public bwVarPoint AnchorA => this.anchorA;

    public bwVarPoint AnchorB => this.anchorB;

    public bwVarPoint ControlA => this.controlA;

    public bwVarPoint ControlB => this.controlB;

    public PointSetType CoordinatesType => this.pointSetType;

    /// <summary>
    /// Gets a line.
    /// </summary>
    /// <param name="anchorA">Anchor coordinates.</param>
    /// <param name="anchorB">Anchor coordinates.</param>
    /// <param name="relative">
    /// Determines whether the values of the coordinates are relative.
    /// </param>
    /// <returns>The <see cref="Coordinates"/>.</returns>
    internal static Coordinates Line(PointF anchorA, PointF anchorB, bool relative = false) =>
        new(anchorA, PointF.Empty, PointF.Empty, anchorB, relative)
        {
            pointSetType = PointSetType.Line,
        };

    /// <summary>
    /// Gets a bezier curve.
    /// </summary>
    /// <param name="anchorA">Anchor coordinates.</param>
    /// <param name="controlA">Control coordinates.</param>
    /// <param name="controlB">Control coordinates.</param>
    /// <param name="anchorB">Anchor coordinates.</param>
    /// <param name="relative">
    /// Determines whether the values of the coordinates are relative.
    /// </param>
    /// <returns>The <see cref="Coordinates"/>.</returns>
    internal static Coordinates Curve(PointF anchorA, PointF controlA, PointF controlB, PointF anchorB, bool relative = false) =>
        new(anchorA, controlA, controlB, anchorB, relative)
        {
            pointSetType = PointSetType.Curve,
        };

    /// <summary>
    /// Relative points are offsets from the RawXPos/RawYPos variables, with the numbers written in
    /// invariant culture so the decimal separator never depends on locale. Absolute points hold the
    /// values directly.
    /// </summary>
    private bwVarPoint CreateBwVarPoint(PointF point, bool relative) =>
        relative
        ? new bwVarPoint("RawXPos", eValueType.var, "RawYPos", eValueType.var, point.X.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str, point.Y.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str, "1", eValueType.str, "1", eValueType.str)
        : new bwVarPoint(point.X, point.Y);

    // Disallow.
    private Coordinates(PointF anchorA, PointF controlA, PointF controlB, PointF anchorB, bool relative = false)
    {
        this.anchorA = this.CreateBwVarPoint(anchorA, relative);
        this.anchorB = this.CreateBwVarPoint(anchorB, relative);
        this.controlA = this.CreateBwVarPoint(controlA, relative);
        this.controlB = this.CreateBwVarPoint(controlB, relative);
    }
}
