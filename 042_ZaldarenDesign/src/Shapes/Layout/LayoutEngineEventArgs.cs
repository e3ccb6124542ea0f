/*
 * Event data for a layout pass: the shape that triggered it and the name of the changed property.
 * GroupLayout matches that name against fixed strings.
 */
using System;
namespace Zaldaren.Design.Shapes.Layout;

public sealed class LayoutEngineEventArgs : EventArgs
{
    public LayoutEngineEventArgs(IShape affectedShape, string affectedProperty)
    {
        AffectedShape = affectedShape;
        AffectedProperty = affectedProperty;
    }

    /// <summary>
    /// The explicit cast throws InvalidCastException for a non-null element that is not an IShape.
    /// </summary>
    internal LayoutEngineEventArgs(IArrangedElement affectedShape, string affectedProperty)
        : this((IShape)affectedShape, affectedProperty)
    {
    }

    public IShape AffectedShape { get; }

    public string AffectedProperty { get; }
}
