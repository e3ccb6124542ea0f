/*
 * Holds one settable accessibility option for the player: skip navigation.
 */
namespace Zaldaren.Design.Publish.Player;

public interface IPlayerAccessibilitySettings
{
    bool SkipNavigation { get; set; }
}
