using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.BackgroundJobs;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.AiAvatars;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using Serilog;

namespace ElbeLia.Ai.Avatars;

/// <summary>
/// Follows avatar jobs at AI Connect: a finished job's video is downloaded and put on the job's
/// shapes, a failed one records its failure on them.
/// </summary>
internal sealed class AiAvatarGeneratorManager : IAiAvatarGeneratorManager
{
    private readonly IAiAvatarShapeHandler shapeHandler;
    private readonly IAiMediaPollingClient pollingClient;
    private readonly ILogger logger;
    private readonly Dictionary<Guid, Task> runningJobs = new();

    public AiAvatarGeneratorManager(IAiConnect aiConnect, IAiAvatarShapeHandler shapeHandler, ILogger logger)
        : this(shapeHandler, new AiMediaPollingClient(aiConnect, AiMediaPollingClient.DefaultInterval), logger)
    {
    }

    internal AiAvatarGeneratorManager(IAiAvatarShapeHandler shapeHandler, IAiMediaPollingClient pollingClient, ILogger logger)
    {
        this.shapeHandler = shapeHandler;
        this.pollingClient = pollingClient;
        this.logger = logger;
    }

    public void ResumeAllInProgressAvatars()
    {
        var project = ProjectFile.Current?.Project;
        if (project is null)
        {
            return;
        }

        ResumeAvatars(project.GetAllScenes().SelectMany(scene => scene.Slides)
                             .SelectMany(slide => slide.Shapes.OfType<IAiAvatarShape>()));
    }

    public void ResumeAvatars(IEnumerable<IAiAvatarShape> avatarShapes)
    {
        foreach (var avatar in avatarShapes.OfType<AiAvatarVideo>())
        {
            foreach (var language in avatar.GetPendingLanguages().ToList())
            {
                ResumePolling(avatar, language);
            }
        }
    }

    public void ReconcileSelectedAttempts()
    {
        var project = ProjectFile.Current?.Project;
        if (project is null)
        {
            return;
        }

        foreach (var avatar in project.GetAllScenes().SelectMany(scene => scene.Slides)
                                      .SelectMany(slide => slide.Shapes.OfType<AiAvatarVideo>()))
        {
            var language = project.Languages?.DisplayLanguage;
            if (!avatar.HasVideoAssetForLanguage(language))
            {
                avatar.TryApplyCachedVideoAsset(language);
            }
        }
    }

    public Task ResumePolling(IAiAvatarShape avatarShape, ILanguage language = null, bool isRecentlyCreated = false)
    {
        if (avatarShape is not AiAvatarVideo avatar)
        {
            return Task.CompletedTask;
        }

        language ??= avatar.Project?.Languages?.DisplayLanguage;
        var media = avatar.GetEffectiveLanguageMedia(language);
        var jobId = media?.GenerationJobId ?? Guid.Empty;
        lock (runningJobs)
        {
            // A job already followed is not followed twice.
            if (jobId != Guid.Empty && runningJobs.TryGetValue(jobId, out var running) && !running.IsCompleted)
            {
                return running;
            }

            var task = PollAsync(avatar, language, jobId, media?.AiConnectJobId);
            if (jobId != Guid.Empty)
            {
                runningJobs[jobId] = task;
            }

            return task;
        }
    }

    public async Task RunDebugJobAsync(AiAvatarConfig config,
        Func<Guid, GeneratorData, CancellationToken, Task<(BackgroundJobStatus Status, AiAvatarFailureKind FailureKind)>> run,
        IAiAvatarShape existingAvatarShape, Video videoToReplace)
    {
        var jobId = Guid.NewGuid();
        var generatorData = new GeneratorData
        {
            CancellationTokenSource = new CancellationTokenSource(),
            IsDebugSimulation = true,
            TargetLanguage = existingAvatarShape?.Project?.Languages?.DisplayLanguage,
        };

        if (existingAvatarShape is AiAvatarVideo existing && existing.AvatarMedia is { } avatarMedia)
        {
            avatarMedia.GenerationJobId = jobId;
            generatorData.AvatarShape = existing;
            shapeHandler.Link(jobId, generatorData);
        }
        else if (!shapeHandler.PrepareAvatarShape(jobId, config, generatorData))
        {
            return;
        }

        if (videoToReplace?.Slide is { } slide)
        {
            slide.Shapes.Remove(videoToReplace);
        }

        try
        {
            var (status, failureKind) = await run(jobId, generatorData, generatorData.CancellationTokenSource.Token).ConfigureAwait(true);
            if (status == BackgroundJobStatus.Failed)
            {
                SetFailure(generatorData.AvatarShapes, jobId, failureKind);
            }
        }
        catch (OperationCanceledException)
        {
        }
    }

    private async Task PollAsync(AiAvatarVideo avatar, ILanguage language, Guid jobId, string aiConnectJobId)
    {
        var generatorData = new GeneratorData
        {
            AvatarShape = avatar,
            TargetLanguage = language,
            AiMediaPollingClient = pollingClient,
            CancellationTokenSource = new CancellationTokenSource(),
        };

        // A job the service never took (no service id) cannot be followed.
        if (string.IsNullOrEmpty(aiConnectJobId))
        {
            avatar.SetGenerationFailure(jobId, AiAvatarFailureKind.Unexpected);
            return;
        }

        shapeHandler.Link(jobId, generatorData);
        try
        {
            var status = await pollingClient.PollUntilDoneAsync(aiConnectJobId, generatorData.CancellationTokenSource.Token).ConfigureAwait(true);
            if (status.StatusEnum != AiAvatarGenerationStatus.Success)
            {
                SetFailure(generatorData.AvatarShapes, jobId, AiAvatarFailureHelper.GetFailureKindForCode(status.FailureCode));
                return;
            }

            if (!string.IsNullOrEmpty(status.GenerationRequestId))
            {
                shapeHandler.StampGenerationRequestId(jobId, language, status.GenerationRequestId);
            }

            var result = await DownloadAndAssignAsync(jobId, generatorData, status.VideoUrl).ConfigureAwait(true);
            var (jobStatus, failureKind) = AiAvatarFailureHelper.ToJobOutcome(result);
            if (jobStatus == BackgroundJobStatus.Failed)
            {
                SetFailure(generatorData.AvatarShapes, jobId, failureKind);
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            logger.Warning(ex, "AI Avatar job {JobId} could not be followed", jobId);
            SetFailure(generatorData.AvatarShapes, jobId, AiAvatarFailureHelper.GetCreditFailureKind(ex) is var kind && kind != AiAvatarFailureKind.None
                ? kind
                : AiAvatarFailureKind.Unexpected);
        }
    }

    private async Task<DownloadVideoResult> DownloadAndAssignAsync(Guid jobId, GeneratorData generatorData, string videoUrl)
    {
        if (string.IsNullOrEmpty(videoUrl))
        {
            return DownloadVideoResult.DownloadFailed;
        }

        var file = PathHelper.GetTempFileName(".mp4");
        try
        {
            using (var client = new HttpClient())
            {
                var bytes = await client.GetByteArrayAsync(videoUrl).ConfigureAwait(true);
                File.WriteAllBytes(file, bytes);
            }
        }
        catch (HttpRequestException)
        {
            return DownloadVideoResult.DownloadFailed;
        }

        var avatar = generatorData.AvatarShape as AiAvatarVideo;
        var media = avatar?.GetOrCreateLanguageMedia(generatorData.TargetLanguage);
        if (media is not null)
        {
            (media.Video ??= new Zaldaren.Design.Ai.Avatars.AiAvatarVideoMedia()).Url = videoUrl;
        }

        return await shapeHandler.AssignVideoAssetToLinkedShapesAsync(jobId, generatorData, file, file).ConfigureAwait(true);
    }

    private static void SetFailure(IEnumerable<IAiAvatarShape> shapes, Guid jobId, AiAvatarFailureKind failureKind)
    {
        foreach (var avatar in shapes.OfType<AiAvatarVideo>())
        {
            avatar.SetGenerationFailure(jobId, failureKind);
        }
    }
}
