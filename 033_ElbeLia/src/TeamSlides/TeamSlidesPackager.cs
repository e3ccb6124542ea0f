using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ComponentModel;
using Zaldaren.IO;

namespace ElbeLia.TeamSlides;

/// <summary>
/// Saves the open project to a temporary .teamslides file and zips it into the package that team
/// slides uploads. The save runs on the caller's thread (the project is read there); the zipping
/// runs on the thread pool.
/// </summary>
internal sealed class TeamSlidesPackager : ITeamSlidesPackager
{
    private const string TeamSlidesExtension = ".teamslides";

    private readonly ITeamSlidesProjectSaver projectSaver;
    private readonly IProjectSaveProgress projectSaveProgress;
    private readonly ICrossPlatformZipFileCreator zipFileCreator;
    private readonly IPathHelper pathHelper;

    public TeamSlidesPackager(ITeamSlidesProjectSaver projectSaver, IProjectSaveProgress projectSaveProgress, ICrossPlatformZipFileCreator zipFileCreator, IPathHelper pathHelper)
    {
        this.projectSaver = projectSaver;
        this.projectSaveProgress = projectSaveProgress;
        this.zipFileCreator = zipFileCreator;
        this.pathHelper = pathHelper;
    }

    public Task<string> PackageEntireProjectAsync(IProgress<double> saveProgress, IProgress<double> packageProgress, CancellationToken cancellationToken) =>
        PackageAsync(ProjectSaveType.EntireProject, saveProgress, packageProgress, cancellationToken);

    public Task<string> PackageSelectedSceneAsync(IProgress<double> saveProgress, IProgress<double> packageProgress, CancellationToken cancellationToken) =>
        PackageAsync(ProjectSaveType.SelectedScene, saveProgress, packageProgress, cancellationToken);

    public Task<string> PackageSelectedSlidesAsync(IProgress<double> saveProgress, IProgress<double> packageProgress, CancellationToken cancellationToken) =>
        PackageAsync(ProjectSaveType.SelectedSlides, saveProgress, packageProgress, cancellationToken);

    public Task<string> PackageTeamSlidesBackupAsync(IProgress<double> saveProgress, IProgress<double> packageProgress, CancellationToken cancellationToken) =>
        PackageAsync(ProjectSaveType.EntireProject, saveProgress, packageProgress, cancellationToken);

    private async Task<string> PackageAsync(ProjectSaveType saveType, IProgress<double> saveProgress, IProgress<double> packageProgress, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();

        var folder = Path.Combine(pathHelper.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        var teamSlidesPath = Path.Combine(folder, "Project" + TeamSlidesExtension);

        ProgressEventHandler onSaveProgress = (_, e) =>
        {
            if (e.UpperBound > 0)
            {
                saveProgress?.Report((double)e.Current / e.UpperBound);
            }
        };

        saveProgress?.Report(0d);
        projectSaveProgress.Progress += onSaveProgress;
        try
        {
            projectSaver.Save(teamSlidesPath, saveType);
        }
        finally
        {
            projectSaveProgress.Progress -= onSaveProgress;
        }

        saveProgress?.Report(1d);
        cancellationToken.ThrowIfCancellationRequested();

        packageProgress?.Report(0d);
        var zipFilePath = pathHelper.GetTempFileName(".zip");
        try
        {
            await Task.Run(() => zipFileCreator.CreateFromFiles(folder, new[] { teamSlidesPath }, zipFilePath), cancellationToken).ConfigureAwait(false);
        }
        finally
        {
            Directory.Delete(folder, recursive: true);
        }

        packageProgress?.Report(1d);
        return zipFilePath;
    }
}
