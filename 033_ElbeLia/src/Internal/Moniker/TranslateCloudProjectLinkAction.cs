/*
 * Opens a cloud project and then Translate for a translate link. Run only forwards to the wrapped
 * open action. RunWhenShown checks that the project it opened is still current and refreshes the
 * translate command. It then either shows the fixed warning or executes the command. Unlike
 * Publish, the command takes no argument.
 */
namespace ElbeLia.Internal.Moniker;

using Zaldaren.Design.Commands;
using Zaldaren.Model;
using Serilog;
using ElbeLia.Commands;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;

/// <summary>
/// The Translate action for a <c>storyline://cloud/project/translate</c> link.
///
/// Runs with <see cref="StorylineLinkTiming.UiReady"/> and opens the project;
/// <see cref="RunWhenShown"/> opens Translate once the view has shown.
/// </summary>
internal sealed class TranslateCloudProjectLinkAction : IStorylineLinkFollowUpAction
{
    internal const string CantTranslateMessage = "This project can't be translated with your Zaldaren 360 account.";

    private readonly ICommandRegistry commandRegistry;
    private readonly IMessageBox messageBox;
    private readonly ILogger logger;

    public StorylineLinkTiming Timing => StorylineLinkTiming.UiReady;

    internal OpenCloudProjectLinkAction OpenProject { get; }

    public TranslateCloudProjectLinkAction(
        OpenCloudProjectLinkAction openProject,
        ICommandRegistry commandRegistry,
        IMessageBox messageBox,
        ILogger logger)
    {
        this.OpenProject = openProject;
        this.commandRegistry = commandRegistry;
        this.messageBox = messageBox;
        this.logger = logger;
    }

    public void Run() => this.OpenProject.Run();

    public void RunWhenShown()
    {
        // Skips Translate if Run got no file to open or another project has since become current;
        // only the log records this, and the user sees no message.
        if (!this.OpenProject.IsProjectOpen)
        {
            this.logger.Information(
                "Cloud project {ProjectId} from a storyline:// link isn't open; not opening Translate",
                this.OpenProject.ProjectId);
            return;
        }

        var command = this.commandRegistry.GetCommand<RibbonTranslateCourseCommand>();
        // Refreshes the command's state for the newly opened project before Enabled is read.
        command.Update(null);
        if (!command.Enabled)
        {
            this.logger.Information(
                "Cloud project {ProjectId} from a storyline:// link can't be translated now",
                this.OpenProject.ProjectId);
            // A disabled command is reported to the user with the fixed message and is not
            // executed.
            this.messageBox.ShowWarning(CantTranslateMessage);
            return;
        }

        this.logger.Information(
            "Opening Translate for cloud project {ProjectId} from a storyline:// link",
            this.OpenProject.ProjectId);
        command.Execute();
    }
}
