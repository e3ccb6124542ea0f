using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Avatars;
using Zaldaren.Design.Shapes.AiAvatars;
using Zaldaren.Enums;
using Zaldaren.Translation;
using Zaldaren.Video.Design;

namespace ElbeLia.Ai.Avatars;

/// <summary>
/// Keeps the generator data of each job by its id, and puts the job's poster, service ids and
/// video onto the avatar shapes linked to it.
/// </summary>
internal sealed class AiAvatarShapeHandler : IAiAvatarShapeHandler
{
    private readonly ConcurrentDictionary<Guid, GeneratorData> jobs = new();

    public bool PrepareAvatarShape(Guid jobId, AiAvatarConfig config, GeneratorData generatorData)
    {
        var slide = ProjectProvider.CurrentSlideBase;
        if (slide is null)
        {
            return false;
        }

        var avatar = new AiAvatarVideo
        {
            AvatarMedia = new AiAvatarMedia
            {
                GenerationJobId = jobId,
                FilenameSlug = config.FilenameSlug,
                CharacterId = config.CharacterId,
                ImageEditPrompt = config.ImageEditPrompt,
            },
        };
        avatar.InitializeOnSlide(slide, null);
        slide.Shapes.Add(avatar);
        generatorData.AvatarShape = avatar;
        Link(jobId, generatorData);
        return true;
    }

    /// <summary>
    /// Links the job's generator data to its id, so the other calls find its shapes.
    /// </summary>
    public void Link(Guid jobId, GeneratorData generatorData)
    {
        jobs[jobId] = generatorData;
    }

    public void ApplyPoster(Guid jobId, ILanguage language, IAiAvatarShape avatarShape, Bitmap poster)
    {
        (avatarShape as AiAvatarVideo)?.UpdatePosterForLanguage(language, poster);
    }

    public void StampAiConnectJobId(Guid jobId, ILanguage language, string aiConnectJobId)
    {
        foreach (var avatar in GetLinkedVideos(jobId))
        {
            var media = avatar.GetOrCreateLanguageMedia(language);
            if (media is not null)
            {
                media.AiConnectJobId = aiConnectJobId;
            }

            avatar.CacheAiConnectJobId(jobId, aiConnectJobId);
        }
    }

    public void StampGenerationRequestId(Guid jobId, ILanguage language, string generationRequestId)
    {
        foreach (var avatar in GetLinkedVideos(jobId))
        {
            var media = avatar.GetOrCreateLanguageMedia(language);
            if (media is not null)
            {
                media.GenerationRequestId = generationRequestId;
            }

            avatar.CacheGenerationRequestId(jobId, generationRequestId);
        }
    }

    /// <summary>
    /// The first linked shape that still stands on a slide.
    /// </summary>
    public IAiAvatarShape FindNavigableShape(Guid jobId, ILanguage language) =>
        GetLinkedVideos(jobId).FirstOrDefault(avatar => avatar.Slide is not null);

    public Task<DownloadVideoResult> AssignVideoAssetToLinkedShapesAsync(Guid jobId, GeneratorData generatorData, string inputFilePath, string outputFilePath)
    {
        if (generatorData.CancellationTokenSource?.IsCancellationRequested == true)
        {
            return Task.FromResult(DownloadVideoResult.Cancelled);
        }

        var avatars = GetLinkedVideos(jobId).ToList();
        var project = avatars.Select(avatar => avatar.Project).FirstOrDefault(p => p is not null);
        if (project?.Assets is null || !System.IO.File.Exists(inputFilePath))
        {
            return Task.FromResult(DownloadVideoResult.DownloadFailed);
        }

        try
        {
            var asset = project.Assets.CreateVideoAsset(new VideoImportAsset
            {
                AssetType = AssetType.Video,
                InputFilePath = inputFilePath,
                OutputFilePath = outputFilePath,
            });
            if (asset is null)
            {
                return Task.FromResult(DownloadVideoResult.VideoProcessingFailed);
            }

            foreach (var avatar in avatars)
            {
                avatar.ApplyVideoAsset(asset, generatorData.TargetLanguage);
            }

            return Task.FromResult(DownloadVideoResult.Success);
        }
        catch (Exception)
        {
            return Task.FromResult(DownloadVideoResult.VideoProcessingFailed);
        }
    }

    private System.Collections.Generic.IEnumerable<AiAvatarVideo> GetLinkedVideos(Guid jobId) =>
        jobs.TryGetValue(jobId, out var generatorData)
            ? generatorData.AvatarShapes.OfType<AiAvatarVideo>()
            : Enumerable.Empty<AiAvatarVideo>();
}
