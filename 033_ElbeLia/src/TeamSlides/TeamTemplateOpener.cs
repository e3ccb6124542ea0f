/*
 * Opens a team template as a new project. It fetches the template's file path, copies that file to
 * a fresh temporary path with the default template extension, and opens the copy. All of this runs
 * under a wait cursor and a new-project activity. Only after a successful open does it run the
 * missing-fonts check, announce assets needing alt text, and signal the project ready for
 * interaction.
 */
using System.Linq;
using Microsoft.VisualStudio.Threading;
using System.Threading.Tasks;
using Zaldaren.Design;
namespace ElbeLia.TeamSlides;

using System.IO;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Design;
using static Zaldaren.Design.AssetMessages;
using Zaldaren.Design.Commands;
using Zaldaren.Diagnostics.Instrumentation;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;

internal sealed class TeamTemplateOpener : ITeamTemplateOpener
{
    private readonly ITeamSlides teamSlides;
    private readonly ITemplateFileOpener templateFileOpener;
    private readonly IProjectProvider projectProvider;
    private readonly ICommandList commandList;
    private readonly IPathHelper pathHelper;
    private readonly IEnvironmentSettings environmentSettings;
    private readonly IEventSources eventSources;
    private readonly IFileSystem fileSystem;
    private readonly IWaitCursor waitCursor;

    public TeamTemplateOpener(
        ITeamSlides teamSlides,
        ITemplateFileOpener templateFileOpener,
        IProjectProvider projectProvider,
        ICommandList commandList,
        IPathHelper pathHelper,
        IEnvironmentSettings environmentSettings,
        IEventSources eventSources,
        IFileSystem fileSystem,
        IWaitCursor waitCursor)
    {
        this.teamSlides = teamSlides;
        this.templateFileOpener = templateFileOpener;
        this.projectProvider = projectProvider;
        this.commandList = commandList;
        this.pathHelper = pathHelper;
        this.environmentSettings = environmentSettings;
        this.eventSources = eventSources;
        this.fileSystem = fileSystem;
        this.waitCursor = waitCursor;
    }

    public async Task OpenAsync(ITeamTemplate teamTemplate)
    {
        bool success;
        // The wait cursor and activity scopes end once the open attempt returns, before the
        // follow-up steps below run.
        using (waitCursor.Show())
        using (eventSources.ProjectOps.Activities.NewProject())
        {
            var filePath = await teamSlides.GetTemplateFilePathAsync(teamTemplate.Id).ConfigureAwait(true);
            var temporaryFilePath = pathHelper.GetTempFileName(environmentSettings.DefaultTemplateExt);
            // The project is opened from the copy, not from filePath; the source is read with
            // shared reads, while the temp file is held exclusively and created if absent.
            using (Stream sourceFileStream = fileSystem.FileOpen(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (Stream destinationFileStream = fileSystem.FileOpen(temporaryFilePath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None))
            {
                await sourceFileStream.CopyToAsync(destinationFileStream).ConfigureAwait(true);
            }

            // The result is captured inside the scopes so the follow-up steps can run after they
            // close.
            success = templateFileOpener.Open(temporaryFilePath);
        }

        if (success)
        {
            commandList.GetCommand("CheckMissingFonts").Execute(projectProvider.Project);
            DispatchAiAltTextSuggestions();
            // Forget discards the returned task without awaiting it, so OpenAsync completes
            // without waiting for readiness handling.
            projectProvider.Project?.DispatchReadyForInteraction(true).Forget();
        }
    }

    private void DispatchAiAltTextSuggestions()
    {
        var project = this.projectProvider.Project;
        if (project?.Scenes == null)
        {
            return;
        }

        // Gathers each distinct non-null asset across every shape of every slide of every scene; a
        // null shape yields a null asset, which the Where step drops.
        var assets = project.Scenes
            .SelectMany(scene => scene.Slides)
            .SelectMany(slide => slide.Shapes)
            .Select(shape => shape?.Asset)
            .Where(asset => asset != null)
            .Distinct()
            .ToList();

        // A project with no assets sends no message.
        if (assets.Count == 0)
        {
            return;
        }
        
        // Sent through the application's message dispatcher, with this class's name identifying
        // the sender.
        Zaldaren.ApplicationDispatcher.Messages.Dispatch(new AssetsRequiringAltTextAdded(assets, nameof(TeamTemplateOpener), true));
    }
}
