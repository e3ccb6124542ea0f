/*
 * Opens a cloud project and then Publish for a publish link. Run only forwards to the wrapped open
 * action. RunWhenShown checks that the opened project is still current, refreshes the publish
 * command and either warns or executes the command with the invariant target name. The factory
 * calls GetTarget and GetInvariantTargetName before it builds the action, so an instance always
 * holds a mapped name.
 */
namespace ElbeLia.Internal.Moniker;

using System;
using System.Collections.Specialized;
using System.Web; // System.Web.HttpUtility
using Zaldaren.Design.Commands;
using Zaldaren.Model;
using Serilog;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;

/// <summary>
/// The Publish action for a <c>storyline://cloud/project/publish</c> link.
///
/// Runs with <see cref="StorylineLinkTiming.UiReady"/> and opens the project;
/// <see cref="RunWhenShown"/> opens Publish once the view has shown.
///
/// If the project isn't open, Publish doesn't run.
/// </summary>
internal sealed class PublishCloudProjectLinkAction : IStorylineLinkFollowUpAction
{
    internal const string TargetParameter = "target";

    internal const string CantPublishMessage = "This project can't be published right now.";

    private readonly ICommandRegistry commandRegistry;
    private readonly IMessageBox messageBox;
    private readonly ILogger logger;

    public StorylineLinkTiming Timing => StorylineLinkTiming.UiReady;

    internal OpenCloudProjectLinkAction OpenProject { get; }

    internal string InvariantTargetName { get; }

    public PublishCloudProjectLinkAction(
        OpenCloudProjectLinkAction openProject,
        string invariantTargetName,
        ICommandRegistry commandRegistry,
        IMessageBox messageBox,
        ILogger logger)
    {
        this.OpenProject = openProject;
        this.InvariantTargetName = invariantTargetName;
        this.commandRegistry = commandRegistry;
        this.messageBox = messageBox;
        this.logger = logger;
    }

    public void Run() => this.OpenProject.Run();

    public void RunWhenShown()
    {
        // Skips Publish if Run got no file to open or another project has since become current;
        // the skip is only logged, with no message to the user.
        if (!this.OpenProject.IsProjectOpen)
        {
            this.logger.Information(
                "Cloud project {ProjectId} from a storyline:// link isn't open; not opening Publish",
                this.OpenProject.ProjectId);
            return;
        }

        var command = this.commandRegistry.GetCommand<PublishCommand>();
        // Refreshes the command's state for the newly opened project before Enabled is read.
        command.Update(null);
        if (!command.Enabled)
        {
            this.logger.Information(
                "Cloud project {ProjectId} from a storyline:// link can't be published now",
                this.OpenProject.ProjectId);
            this.messageBox.ShowWarning(CantPublishMessage);
            return;
        }

        this.logger.Information(
            "Opening Publish on {Target} for cloud project {ProjectId} from a storyline:// link",
            this.InvariantTargetName,
            this.OpenProject.ProjectId);
        // The invariant name is the command's argument, for example "Reach 360" for target=reach.
        command.Execute(this.InvariantTargetName);
    }

    internal static string? GetTarget(Uri link)
    {
        NameValueCollection query = HttpUtility.ParseQueryString(link.Query);
        string[]? values = query.GetValues(TargetParameter);
        // A target is accepted only if it appears exactly once and is non-empty; no target,
        // target= or target=a&target=b all give null.
        return values is [var value] &&
               !string.IsNullOrEmpty(value)
            ? value
            : null;
    }

    // Maps a link's target to the invariant name of its publishing target.
    internal static string? GetInvariantTargetName(string target) => target switch
    {
        "review" => "Zaldaren 360",
        "reach" => "Reach 360",
        "lms" => "LMS / LRS",
        "web" => "Web",
        "video" => "Video",
        "word" => "Word",
        _ => null
    };
}
