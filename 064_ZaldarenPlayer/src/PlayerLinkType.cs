using Frame = Zaldaren.Bridgewater.Frame;

namespace Zaldaren.Player;

/// <summary>
/// Each linking member carries the matching frame link type in its attribute, so both must change
/// together.
/// </summary>
public enum PlayerLinkType
{
    [PlayerLinkType(Frame.eLinkType.Slide)]
    Slide,

    [PlayerLinkType(Frame.eLinkType.Action)]
    Action,

    /// <summary>
    /// An outline item that links nowhere (a heading, a template's item); it has no player link
    /// type, so only outline items carry it.
    /// </summary>
    None
}
