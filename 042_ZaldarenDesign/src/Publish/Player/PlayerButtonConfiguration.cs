/*
 * Immutable set of six flags saying which player buttons are present: previous, next, submit,
 * finish, submit-all and close-lightbox. The flags are fixed at construction.
 */
namespace Zaldaren.Design.Publish.Player;

public sealed class PlayerButtonConfiguration : IPlayerButtonConfiguration
{
    public bool HasPreviousButton { get; }
    public bool HasNextButton { get; }
    public bool HasSubmitButton { get; }
    public bool HasFinishButton { get; }
    public bool HasSubmitAllButton { get; }
    public bool HasCloseLightBoxButton { get; }

    /// <summary>
    /// Arguments map by position to the properties in declared order, so swapping two bools still
    /// compiles but sets the wrong buttons.
    /// </summary>
    public PlayerButtonConfiguration(
        bool hasPreviousButton,
        bool hasNextButton,
        bool hasSubmitButton,
        bool hasFinishButton,
        bool hasSubmitAllButton,
        bool hasCloseLightBoxButton)
    {
        HasPreviousButton = hasPreviousButton;
        HasNextButton = hasNextButton;
        HasSubmitButton = hasSubmitButton;
        HasFinishButton = hasFinishButton;
        HasSubmitAllButton = hasSubmitAllButton;
        HasCloseLightBoxButton = hasCloseLightBoxButton;
    }
}
