/*
 * Navigation settings pair browser settings with resume settings. Resume settings hold the restart
 * or resume choice, a cookie flag, and a cookie check that takes player parts.
 */
using Zaldaren.Attributes;

namespace Zaldaren.Design.Publish.Player;

public interface INavigationSettings
{
    IPlayerBrowserSettings BrowserSettings { get; }
    IPlayerResumeSettings ResumeSettings { get; }
}

public interface IPlayerResumeSettings
{
    RestartResume RestartResume { get; set; }
    bool IgnoreCookie { get; set; }
    bool ShouldIgnoreCookie(Zaldaren.Player.PlayerParts parts);
}
