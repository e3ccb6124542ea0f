/*
 * Error state for a failed connection that allows a retry and links to in-product help about the
 * review local configuration.
 */
using Zaldaren.Design.Properties;
using static Zaldaren.Instances;
using System;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel;

using Resources = Zaldaren.Design.Properties.Resources;

internal sealed class DisconnectedTargetContext : ErrorTargetContext
{
    public override bool CanRetry => true;

    public override string Text => Resources.WeAreUnableToConnect;

    public override string LinkText => Resources.WhyAmISeeing;

    /// <summary>
    /// A new Uri is built on every read.
    /// </summary>
    public override Uri LinkUrl => new(InProductContent.GetUrl(InProductContentId.ReviewLocalConfiguration));
}
