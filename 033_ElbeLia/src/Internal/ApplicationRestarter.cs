/*
 * Saves and closes the open project, then saves the environment settings store, and can restart
 * the WinForms application, optionally killing the remoting service first. SaveAndRestart chains
 * the two steps. It skips the restart when Save reports failure, so a failed project save leaves
 * the running instance open.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Internal;

internal sealed class ApplicationRestarter : IApplicationRestarter
{
    private readonly IProjectProvider projectProvider;
    private readonly IEnvironmentSettings environmentSettings;
    private readonly IRemotingService remotingService;
    private readonly Serilog.ILogger logger;
    
    public ApplicationRestarter(
        IProjectProvider projectProvider,
        IEnvironmentSettings environmentSettings,
        IRemotingService remotingService,
        Serilog.ILogger logger)
    {
        this.projectProvider = projectProvider;
        this.environmentSettings = environmentSettings;
        this.remotingService = remotingService;
        this.logger = logger;
    }

    public bool Save()
    {
        // Runs before the project file is read and saved; with no main form or slide view, the
        // null-conditional skips it.
        ProgramState.MainForm?.SlideView?.Commit(false, true);
        var projectFile = projectProvider.Project?.ProjectFile;
        var hasProject = projectFile is not null;
        // With no project file, only the settings store is saved. A failed project save returns
        // false before anything is torn down.
        if (hasProject && !Command.Save(true))
        {
            return false;
        }

        if (hasProject)
        {
            // Closes the slide pages, unbinds the project view, clears the formatter context and
            // closes the file, then clears the current project file reference.
            ProgramState.MainForm?.CloseSlidePages();
            ProgramState.MainForm?.ProjectView?.Unbind();
            FormatterContext.Clear();
            projectFile.Close();
            ProjectFile.Current = null;
        }

        environmentSettings.Store.Save();
        return true;
    }

    public void Restart(bool restartService = false)
    {
        logger.Information("Restarting Storyline.");
        if (restartService)
        {
            // Runs before Application.Restart, so the service is killed while this process is
            // still running.
            remotingService.Kill(true);
        }
        System.Windows.Forms.Application.Restart();
    }

    /// <summary>
    /// Returns false without restarting when Save fails; otherwise it restarts and returns true.
    /// </summary>
    public bool SaveAndRestart(bool restartService = false)
    {
        if (!Save())
        {
            return false;
        }
        Restart(restartService);
        return true;
    }
}
