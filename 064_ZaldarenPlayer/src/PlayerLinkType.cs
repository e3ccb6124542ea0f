using Frame = Zaldaren.Bridgewater.Frame;

namespace Zaldaren.Player;

/// <summary>
/// Each member carries the matching frame link type in its attribute, so both must change together.
/// </summary>
public enum PlayerLinkType
{
    [PlayerLinkType(Frame.eLinkType.Slide)]
    Slide,

    [PlayerLinkType(Frame.eLinkType.Action)]
    Action
}
