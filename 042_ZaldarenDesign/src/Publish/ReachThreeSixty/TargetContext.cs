using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Configuration;
using Zaldaren.Design.ReachThreeSixty;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Progress;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Publish.ReachThreeSixty;

/// <summary>
/// The Reach 360 publish target: an LMS/LRS package whose LMS settings the Reach data keeps with
/// the course options (duration, due date, certificate, the admin to notify), published to Reach
/// 360 as a new course or as a new version of the last one.
/// </summary>
public class TargetContext : LmsLrsTargetContext
{
    private ReachData reachData;
    private CourseVersion lastVersion;
    private ReachPublisher reachPublisher;

    /// <summary>Raised when the last published version changes.</summary>
    public event EventHandler Updated;

    /// <summary>
    /// The course options and the LMS settings, made for the project's quizzes on first use.
    /// </summary>
    public ReachData ReachData => reachData ??= new ReachData(QuizData);

    public override LmsLrsData LmsData
    {
        get => ReachData.LmsData;
        protected set => ReachData.LmsData = value;
    }

    /// <summary>The version last published to Reach 360; null before the first.</summary>
    public CourseVersion LastVersion
    {
        get => lastVersion;
        set
        {
            lastVersion = value;
            Updated?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Prepares the target while the publish dialog opens: with Reach 360 on and its service
    /// reachable, the version last published for the project is read (null when there is none),
    /// so the target shows whether it publishes a new course or a new version.
    /// </summary>
    public async Task InitializeAsync(IProjectMetadata projectMetadata, PublishTargets publishTargets, ReachPublisher reachPublisher,
        IServiceToggles serviceToggles, IConnection connection)
    {
        ProjectMetadata ??= projectMetadata;
        this.reachPublisher = reachPublisher;
        if (!serviceToggles.IsReachEnabled || reachPublisher == null)
        {
            return;
        }

        if (connection != null && await connection.CheckReachStatusAsync().ConfigureAwait(false) != ConnectionStatus.Connected)
        {
            return;
        }

        var project = Project ?? ProjectProvider.Current;
        if (project == null)
        {
            return;
        }

        LastVersion = await reachPublisher.FindLastPublishedAsync(project.Guid, CancellationToken.None).ConfigureAwait(false);
    }

    /// <summary>
    /// Once the LMS package is written: a new course (or a new version of the last one) with the
    /// course options, the package zipped and uploaded to the address the version names, then the
    /// version marked uploaded; the publish fails when a step does.
    /// </summary>
    protected override bool PerformPostProcessing(IProgressProvider<PublishProgressSectionId> progressProvider, bwContent content, PublishArgs args)
    {
        var zipFile = PathHelper.GetTempFileName(".zip");
        ContainerFactoryBase.Container.Resolve<ICrossPlatformZipFileCreator>()
            .CreateFromFiles(GetFolderName(string.IsNullOrWhiteSpace(args.OutputFolder) ? Folder : args.OutputFolder), args.Files, zipFile);
        return ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>().Run(async () =>
        {
            var version = reachPublisher == null ? null : await reachPublisher.PublishAsync(Project.Guid, LastVersion?.CourseId,
                reachPublisher.CreateCoursePublishArgs(ReachData, Project), CancellationToken.None).ConfigureAwait(false);
            if (version == null
                || !await reachPublisher.UploadAsync(version.UploadUrl, zipFile, new Progress<int>(), CancellationToken.None).ConfigureAwait(false)
                || !await reachPublisher.NotifyUploadCompleteAsync(version.CourseId, version.VersionId, CancellationToken.None).ConfigureAwait(false))
            {
                return false;
            }

            LastVersion = version;
            return true;
        });
    }
}
