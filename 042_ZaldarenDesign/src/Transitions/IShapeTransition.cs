using Zaldaren.Enums;

namespace Zaldaren.Design.Transitions;

/// <summary>
/// Defines a masked shape transition with a direction.
/// </summary>
public interface IShapeTransition : IMaskTransition, IDirectionTransition
{
    /// <summary>Gets or sets the shape used by the transition.</summary>
    ShapeType ShapeType { get; set; }
}
