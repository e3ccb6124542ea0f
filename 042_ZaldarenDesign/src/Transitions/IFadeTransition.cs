using Zaldaren.Enums;

namespace Zaldaren.Design.Transitions;

/// <summary>
/// Defines a fade-style slide transition.
/// </summary>
public interface IFadeTransition : ITransition
{
    /// <summary>Gets or sets the fade variant used by the transition.</summary>
    FadeType FadeType { get; set; }
}
