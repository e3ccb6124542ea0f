using static Zaldaren.Instances;
using System;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// The context shown while the 360 service answers as unavailable (ConnectionStatus.Unavailable):
/// the user may retry, and the link leads to the service's status page.
/// </summary>
internal sealed class UnavailableTargetContext : ErrorTargetContext
{
    public override bool CanRetry => true;

    public override string Text => Resources.LandaraIsTemporarily;

    public override string LinkText => Resources.CheckTheStatusOfLandara;

    public override Uri LinkUrl => new(InProductContent.GetUrl(InProductContentId.ZaldarenConnectionStatus));
}
