/*
 * Builds the "chrome23" string group once, in the static constructor, and keeps it in a shared
 * read-only field; it holds a security warning's title, description and link text from resources,
 * plus a support link URL.
 */
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Resources.Properties;
using static Zaldaren.Instances;

namespace Zaldaren.Design.Publish.Player;

using Resources = Zaldaren.Resources.Properties.Resources;

public static class PlayerStringGroups
{
    public static readonly bwStringGroup ChromeSecurityWarning;
    static PlayerStringGroups()
    {
        ChromeSecurityWarning = new bwStringGroup("chrome23");
        ChromeSecurityWarning.Strings.Add(new bwString("title", Resources.ChromeSecurityMessageTitle));
        ChromeSecurityWarning.Strings.Add(new bwString("description", Resources.ChromeSecurityMessageDescription));
        ChromeSecurityWarning.Strings.Add(new bwString("linkText", Resources.ChromeSecurityMessageLinkText));
        // The URL comes from the in-product content lookup rather than from the resource strings.
        ChromeSecurityWarning.Strings.Add(new bwString("linkUrl", InProductContent.GetUrl(InProductContentId.SupportChromeSecurity)));
    }
}
