/*
 * Resolves a link on the cloud host to exactly one action and never returns null. The path is
 * split into a route, and the factory is asked for an action. If the factory has none, the retired
 * list decides between the no-longer-supported and update-required warnings. Each outcome is
 * logged.
 */
namespace ElbeLia.Internal.Moniker;

using System;
using System.Linq;
using Zaldaren.Model;
using Serilog;
using ElbeLia.Properties;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;

internal sealed class StorylineCloudLinkResolver
{
    private readonly StorylineCloudLinkActionFactory factory;
    private readonly IMessageBox messageBox;
    private readonly ILogger logger;

    public StorylineCloudLinkResolver(
        StorylineCloudLinkActionFactory factory,
        IMessageBox messageBox,
        ILogger logger)
    {
        this.factory = factory;
        this.messageBox = messageBox;
        this.logger = logger;
    }

    public IStorylineLinkAction Resolve(Uri link)
    {
        StorylineRoute route = StorylineRoute.FromUri(link);

        if (route.Resource.Length == 0)
        {
            this.logger.Warning("Storyline was opened from a storyline://{Host} link without a route", StorylineCloudRoutes.Host);
            return new StorylineLinkWarningAction(this.messageBox, Resources.InvalidLinkMessage);
        }

        IStorylineLinkAction? action = this.factory.Create(route, link);
        if (action is not null)
        {
            this.logger.Information(
                "Handling storyline:// link for {Resource}/{Action}",
                route.Resource,
                route.Action);
            return action;
        }

        // Retired is empty, so at present every unmatched route falls through to the
        // update-required warning.
        if (StorylineCloudRoutes.Retired.Contains(route))
        {
            this.logger.Information(
                "Storyline was opened from a storyline:// link for retired route {Resource}/{Action}",
                route.Resource,
                route.Action);
            return new StorylineLinkWarningAction(this.messageBox, Resources.LinkNoLongerSupportedMessage);
        }

        // An unmatched resource and action come straight from the link, so they are truncated for
        // logging; the matched case above logs them as they are.
        this.logger.Information(
            "Storyline was opened from a storyline:// link for unsupported route {Resource}/{Action}",
            StorylineLinkLogging.Truncate(route.Resource),
            StorylineLinkLogging.Truncate(route.Action));
        return new StorylineLinkWarningAction(this.messageBox, Resources.UpdateRequiredForLinkMessage);
    }
}
