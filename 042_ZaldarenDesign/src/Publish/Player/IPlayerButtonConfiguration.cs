/*
 * Reports, read-only, whether each of six player buttons is present.
 */
namespace Zaldaren.Design.Publish.Player;

public interface IPlayerButtonConfiguration
{
    bool HasPreviousButton { get; }
    bool HasNextButton { get; }
    bool HasSubmitButton { get; }
    bool HasFinishButton { get; }
    bool HasSubmitAllButton { get; }
    bool HasCloseLightBoxButton { get; }
}
