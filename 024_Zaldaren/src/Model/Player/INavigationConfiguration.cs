namespace Zaldaren.Model.Player;

/// <summary>
/// Which of the player's navigation buttons and swipe gestures a slide offers.
/// </summary>
public interface INavigationConfiguration
{
    bool HasNextButton { get; }
    bool HasPreviousButton { get; }
    bool HasSubmitButton { get; }
    bool HasNextGesture { get; }
    bool HasPreviousGesture { get; }
}
