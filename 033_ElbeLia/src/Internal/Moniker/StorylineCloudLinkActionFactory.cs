/*
 * Turns a cloud route and its link into the action to run. Create compares the route with the
 * known cloud routes. New-project needs no parameters. Open, publish and translate all go through
 * CreateCloudProjectAction, which checks the project id, builds a new open action and passes it to
 * a callback that wraps it; for open, the callback returns it unchanged. Publish checks its target
 * first. Bad parameters give a warning action, so null from Create only means that the route is
 * none of these four.
 */
namespace ElbeLia.Internal.Moniker;

using System;
using Zaldaren.Design.Commands;
using Zaldaren.Model;
using Serilog;
using ElbeLia.CloudManager;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.ThreeSixty.Model.CloudProjects;

internal sealed class StorylineCloudLinkActionFactory
{
    private readonly ICommandRegistry commandRegistry;
    private readonly Lazy<CloudProjectOpener> cloudProjectOpener;
    private readonly ISplash splash;
    private readonly IMessageBox messageBox;
    private readonly ILogger logger;

    public StorylineCloudLinkActionFactory(
        ICommandRegistry commandRegistry,
        Lazy<CloudProjectOpener> cloudProjectOpener,
        ISplash splash,
        IMessageBox messageBox,
        ILogger logger)
    {
        this.commandRegistry = commandRegistry;
        this.cloudProjectOpener = cloudProjectOpener;
        this.splash = splash;
        this.messageBox = messageBox;
        this.logger = logger;
    }

    /// <summary>
    /// Routes compare by value with ordinal string equality, so the match is case-sensitive:
    /// project/Open matches no route.
    /// </summary>
    public IStorylineLinkAction? Create(StorylineRoute route, Uri link)
    {
        if (route == StorylineCloudRoutes.NewProject)
        {
            return new NewProjectLinkAction(this.commandRegistry);
        }

        if (route == StorylineCloudRoutes.OpenProject)
        {
            return this.CreateCloudProjectAction(link, "open", openProject => openProject);
        }

        if (route == StorylineCloudRoutes.PublishProject)
        {
            return this.CreatePublishProject(link);
        }

        if (route == StorylineCloudRoutes.TranslateProject)
        {
            return this.CreateCloudProjectAction(
                link,
                "translate",
                openProject => new TranslateCloudProjectLinkAction(
                    openProject,
                    this.commandRegistry,
                    this.messageBox,
                    this.logger));
        }

        // Null lets the resolver choose between the retired-route and update-required warnings.
        return null;
    }

    private IStorylineLinkAction? CreatePublishProject(Uri link)
    {
        string? target = PublishCloudProjectLinkAction.GetTarget(link);
        // A missing, repeated or empty target means the link is malformed.
        if (target is null)
        {
            this.logger.Warning("Storyline was opened from a storyline:// link to publish a cloud project without a valid publishing target");
            return new StorylineLinkWarningAction(this.messageBox, Resources.InvalidLinkMessage);
        }

        string? invariantTargetName = PublishCloudProjectLinkAction.GetInvariantTargetName(target);
        // A well-formed target that isn't in the map gets the update-required warning rather than
        // the invalid-link one.
        if (invariantTargetName is null)
        {
            this.logger.Information(
                "Storyline was opened from a storyline:// link to publish a cloud project to unsupported target {Target}",
                StorylineLinkLogging.Truncate(target));
            return new StorylineLinkWarningAction(this.messageBox, Resources.UpdateRequiredForLinkMessage);
        }

        // Because the target is checked first, a link with an unsupported target and a bad id gets
        // the update-required warning, not the invalid-link one.
        return this.CreateCloudProjectAction(
            link,
            "publish",
            openProject => new PublishCloudProjectLinkAction(
                openProject,
                invariantTargetName,
                this.commandRegistry,
                this.messageBox,
                this.logger));
    }

    private IStorylineLinkAction? CreateCloudProjectAction(
        Uri link,
        string purpose,
        Func<OpenCloudProjectLinkAction, IStorylineLinkAction> createAction)
    {
        string? projectId = OpenCloudProjectLinkAction.GetProjectId(link);
        if (projectId is null)
        {
            this.logger.Warning("Storyline was opened from a storyline:// link to a cloud project without a valid project ID");
            return new StorylineLinkWarningAction(this.messageBox, Resources.InvalidLinkMessage);
        }

        this.logger.Information(
            "Opening cloud project {ProjectId} from a storyline:// link to {Purpose} it",
            projectId,
            purpose);
        // Each link gets its own open action, so IsProjectOpen only reflects the file that this
        // link opened.
        return createAction(new OpenCloudProjectLinkAction(projectId, this.commandRegistry, this.cloudProjectOpener, this.splash));
    }
}
