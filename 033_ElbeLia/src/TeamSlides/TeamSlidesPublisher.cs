using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Design;
using Zaldaren.Diagnostics;
using Zaldaren.IO;
using Zaldaren.Model;
using ITeamSlides = Zaldaren.ThreeSixty.Model.ITeamSlides;

namespace ElbeLia.TeamSlides;

/// <summary>
/// Uploads a team slides package through the desktop service, then creates the team project from
/// its metadata. Replacing a project publishes the package under that project's name and folder and
/// archives the project it replaces.
/// </summary>
internal sealed class TeamSlidesPublisher : ITeamSlidesPublisher
{
    private readonly ITeamSlides teamSlides;
    private readonly ITeamSlidesSerializer teamSlidesSerializer;
    private readonly IProjectProvider projectProvider;

    public TeamSlidesPublisher(ITeamSlides teamSlides, ITeamSlidesSerializer teamSlidesSerializer, IProjectProvider projectProvider)
    {
        this.teamSlides = teamSlides;
        this.teamSlidesSerializer = teamSlidesSerializer;
        this.projectProvider = projectProvider;
    }

    public Task CreateNewAsync(
        string templateSourceId,
        string templateName,
        ITeamFolder teamFolder,
        IEnumerable<ISlideMetadata> includedSlideMetadata,
        string zipFilePath,
        IProgress<double> progress,
        CancellationToken cancellationToken)
    {
        return PublishAsync(templateSourceId, templateName, teamFolder?.Id, includedSlideMetadata, zipFilePath, progress, cancellationToken);
    }

    public async Task ReplaceExistingAsync(
        string templateSourceId,
        ITeamTemplate teamTemplate,
        IEnumerable<ISlideMetadata> includedSlideMetadata,
        string zipFilePath,
        IProgress<double> progress,
        CancellationToken cancellationToken)
    {
        await PublishAsync(templateSourceId, teamTemplate.Name, teamTemplate.FolderId, includedSlideMetadata, zipFilePath, progress, cancellationToken).ConfigureAwait(false);
        await teamSlides.ArchiveTemplateAsync(teamTemplate.Id).ConfigureAwait(false);
    }

    private async Task PublishAsync(
        string templateSourceId,
        string templateName,
        string folderId,
        IEnumerable<ISlideMetadata> includedSlideMetadata,
        string zipFilePath,
        IProgress<double> progress,
        CancellationToken cancellationToken)
    {
        // The service reports the upload in percent; the caller's progress runs from 0 to 1.
        var uploadProgress = new Progress<int>(percent => progress?.Report(percent / 100d));
        var packageKey = await teamSlides.UploadPackageAsync(zipFilePath, uploadProgress, cancellationToken).ConfigureAwait(false);
        cancellationToken.ThrowIfCancellationRequested();

        var metadata = teamSlidesSerializer.SerializeMetadata(
            projectProvider.Project,
            includedSlideMetadata,
            packageKey,
            FileChecksumCalculator.GetChecksum(zipFilePath),
            templateSourceId,
            templateName,
            folderId);
        Loggers.TeamSlides.LogInformation("Creating team project {TemplateName} from package {PackageKey}", templateName, packageKey);
        await teamSlides.CreateTemplateAsync(metadata).ConfigureAwait(false);
        progress?.Report(1d);
    }
}
