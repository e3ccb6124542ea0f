using Zaldaren.Model.Animations;

namespace Zaldaren.Design.Transitions;

/// <summary>
/// A slide transition played through a mask, as the player's mask animator reads it.
/// </summary>
public interface IMaskTransition : ITransition, IMaskAnimation
{
}
