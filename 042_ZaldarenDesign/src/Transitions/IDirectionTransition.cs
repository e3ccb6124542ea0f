using Zaldaren.Enums;

namespace Zaldaren.Design.Transitions;

/// <summary>
/// Defines a slide transition animation that moves in a specific direction.
/// </summary>
public interface IDirectionTransition : ITransition
{
    /// <summary>Gets or sets the direction of the transition animation.</summary>
    Direction Direction { get; set; }
}
