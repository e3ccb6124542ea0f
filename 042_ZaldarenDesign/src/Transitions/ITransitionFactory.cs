using Zaldaren.Enums;

namespace Zaldaren.Design.Transitions;

/// <summary>
/// Provides methods for creating slide transition instances based on their type.
/// </summary>
public interface ITransitionFactory
{
    /// <summary>
    /// Creates a transition that implements <see cref="IDirectionTransition"/> using the specified
    /// transition type and direction.
    /// </summary>
    /// <param name="slideTransition">The transition type to be created.</param>
    /// <param name="direction">The direction in which the transition should occur.</param>
    /// <returns>An instance of <see cref="IDirectionTransition"/>.</returns>
    IDirectionTransition CreateTransitionWithDirection(SlideTransition slideTransition, Direction direction);

    /// <summary>
    /// Creates a transition of type <typeparamref name="T"/> for the specified slide transition type.
    /// </summary>
    /// <typeparam name="T">The type of transition to create.</typeparam>
    /// <param name="slideTransition">The type of transition to create.</param>
    /// <returns>An instance of type T representing the requested transition.</returns>
    T CreateTransition<T>(SlideTransition slideTransition) where T : class, ITransition;

    /// <summary>
    /// Creates the specified slide transition.
    /// </summary>
    /// <param name="slideTransition">The transition type to instantiate.</param>
    /// <returns>An ITransition instance representing the requested transition type.</returns>
    ITransition CreateTransition(SlideTransition slideTransition);
}
