/*
 * Keeps, per job id, what a finished AI avatar generation produced: the video with its init info
 * and URL, a poster, a failure kind, two external id strings and the placeholder that was swapped
 * out. Each dictionary stays null until its first Set or merge. Every getter treats a missing
 * dictionary, a missing entry or Guid.Empty as not found, and every setter ignores Guid.Empty.
 * MergeFrom folds another cache's entries into this one, and Copy builds its own separate
 * dictionaries; both use small generic helpers.
 */
using System.Collections.Concurrent;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Shapes.AiAvatars;

/// <summary>
/// Scoped per-session cache for completed AI avatar generations (video + failure state by job).
/// </summary>
internal sealed class AiAvatarGenerationSessionCache
{
    /// <summary>
    /// Video asset, media container init info and URL for each job; SetVideo overwrites any earlier
    /// entry and does not check the URL for null.
    /// </summary>
    private ConcurrentDictionary<Guid, (IVideoAsset VideoAsset, Design.Video.VideoInitializationInfo.MediaContainerVideoInitializationInfo InitInfo, string VideoUrl)>? videosByJob;
    private ConcurrentDictionary<Guid, AiAvatarFailureKind>? generationFailureByJob;

    /// <summary>AiConnect job id per Zaldaren job id.</summary>
    private ConcurrentDictionary<Guid, string>? aiConnectIdsByJob;

    /// <summary>
    /// Per Zaldaren job id: the AiConnect request id that produced the video.
    /// </summary>
    private ConcurrentDictionary<Guid, string>? generationRequestIdsByJob;

    /// <summary>
    /// Per Zaldaren job id: the placeholder GUID already replaced on the current slide.
    /// Only the first replacement recorded for a job is kept.
    /// </summary>
    private ConcurrentDictionary<Guid, Guid>? replacedPlaceholderByJob;
    /// <summary>
    /// Poster asset for each job, overwritten by each SetPoster.
    /// </summary>
    private ConcurrentDictionary<Guid, IAsset>? postersByJob;

    public bool TryGetVideo(Guid jobId, out (IVideoAsset VideoAsset, Design.Video.VideoInitializationInfo.MediaContainerVideoInitializationInfo InitInfo, string VideoUrl) cached)
    {
        cached = default;
        // The out value stays default whenever false is returned, including before anything has
        // been cached.
        return jobId != Guid.Empty && videosByJob != null && videosByJob.TryGetValue(jobId, out cached);
    }

    public void SetVideo(Guid jobId, IVideoAsset videoAsset, Design.Video.VideoInitializationInfo.MediaContainerVideoInitializationInfo initInfo, string videoUrl)
    {
        if (jobId == Guid.Empty || videoAsset is null || initInfo is null)
        {
            return;
        }

        videosByJob ??= new ConcurrentDictionary<Guid, (IVideoAsset, Design.Video.VideoInitializationInfo.MediaContainerVideoInitializationInfo, string)>();
        videosByJob[jobId] = (videoAsset, initInfo, videoUrl);
    }

    /// <summary>
    /// Points every cached entry that holds <paramref name="oldAsset"/> at <paramref name="newAsset"/>.
    /// </summary>
    public void ReplaceVideoAsset(IVideoAsset oldAsset, IVideoAsset newAsset)
    {
        if (oldAsset is null || newAsset is null || ReferenceEquals(oldAsset, newAsset) || videosByJob == null)
        {
            return;
        }

        // Compares by reference, not by equality. TryUpdate swaps an entry only if it still equals
        // the value seen during enumeration, so an entry that SetVideo replaced in the meantime is
        // left alone. Two jobs that share one asset both move to the new one.
        foreach (var kvp in videosByJob)
        {
            if (ReferenceEquals(kvp.Value.VideoAsset, oldAsset))
            {
                videosByJob.TryUpdate(kvp.Key, (newAsset, kvp.Value.InitInfo, kvp.Value.VideoUrl), kvp.Value);
            }
        }
    }

    public AiAvatarFailureKind GetFailure(Guid jobId)
    {
        if (jobId != Guid.Empty && generationFailureByJob != null &&
            generationFailureByJob.TryGetValue(jobId, out var failureKind))
        {
            return failureKind;
        }

        // A job never marked as failed, or an empty id, reads as None.
        return AiAvatarFailureKind.None;
    }

    public void SetFailure(Guid jobId, AiAvatarFailureKind failureKind)
    {
        if (jobId == Guid.Empty)
        {
            return;
        }

        generationFailureByJob ??= new ConcurrentDictionary<Guid, AiAvatarFailureKind>();
        generationFailureByJob[jobId] = failureKind;
    }

    public bool TryGetAiConnectJobId(Guid jobId, out string? aiConnectJobId)
    {
        aiConnectJobId = null;
        // The null-conditional call yields null when the dictionary was never created, and
        // comparing it to true turns that into false.
        return jobId != Guid.Empty &&
            aiConnectIdsByJob?.TryGetValue(jobId, out aiConnectJobId) == true;
    }

    public void SetAiConnectJobId(Guid jobId, string? aiConnectJobId)
    {
        // Null or empty ids are skipped, so this call never clears an existing entry.
        if (jobId == Guid.Empty || string.IsNullOrEmpty(aiConnectJobId))
        {
            return;
        }

        aiConnectIdsByJob ??= new ConcurrentDictionary<Guid, string>();
        aiConnectIdsByJob[jobId] = aiConnectJobId;
    }

    public bool TryGetGenerationRequestId(Guid jobId, out string? generationRequestId)
    {
        generationRequestId = null;
        return jobId != Guid.Empty &&
            generationRequestIdsByJob?.TryGetValue(jobId, out generationRequestId) == true;
    }

    public void SetGenerationRequestId(Guid jobId, string? generationRequestId)
    {
        if (jobId == Guid.Empty || string.IsNullOrEmpty(generationRequestId))
        {
            return;
        }

        generationRequestIdsByJob ??= new ConcurrentDictionary<Guid, string>();
        generationRequestIdsByJob[jobId] = generationRequestId;
    }

    public bool TryGetReplacedPlaceholder(Guid jobId, out Guid placeholderGuid)
    {
        placeholderGuid = Guid.Empty;
        // The stored value is checked again, so only a real placeholder reports success.
        return jobId != Guid.Empty &&
               replacedPlaceholderByJob?.TryGetValue(jobId, out placeholderGuid) == true &&
               placeholderGuid != Guid.Empty;
    }

    public bool TrySetReplacedPlaceholder(Guid jobId, Guid placeholderGuid)
    {
        if (jobId == Guid.Empty || placeholderGuid == Guid.Empty)
        {
            return false;
        }

        replacedPlaceholderByJob ??= new ConcurrentDictionary<Guid, Guid>();
        // TryAdd keeps the first placeholder recorded for a job and returns false for any later
        // call for that job, even one with the same GUID.
        return replacedPlaceholderByJob.TryAdd(jobId, placeholderGuid);
    }

    public bool TryGetPoster(Guid jobId, out IAsset? posterAsset)
    {
        posterAsset = null;
        return jobId != Guid.Empty && postersByJob != null && postersByJob.TryGetValue(jobId, out posterAsset);
    }

    public void SetPoster(Guid jobId, IAsset posterAsset)
    {
        if (jobId == Guid.Empty || posterAsset is null)
        {
            return;
        }

        postersByJob ??= new ConcurrentDictionary<Guid, IAsset>();
        postersByJob[jobId] = posterAsset;
    }

    public void MergeFrom(AiAvatarGenerationSessionCache? other)
    {
        if (other is null)
        {
            return;
        }

        // Assigning the other's dictionary directly could share one reference between two
        // different session caches — a later mutation would leak across them. Copy into a
        // fresh dictionary when the target doesn't exist yet.
        MergeCache(ref videosByJob, other.videosByJob);
        // Entries from the other cache overwrite this cache's entries for the same job,
        // placeholders included, so the first-wins rule of TrySetReplacedPlaceholder does not hold
        // across a merge.
        MergeCache(ref generationFailureByJob, other.generationFailureByJob);
        MergeCache(ref aiConnectIdsByJob, other.aiConnectIdsByJob);
        MergeCache(ref generationRequestIdsByJob, other.generationRequestIdsByJob);
        MergeCache(ref replacedPlaceholderByJob, other.replacedPlaceholderByJob);
        MergeCache(ref postersByJob, other.postersByJob);
    }

    private static void MergeCache<T>(
        ref ConcurrentDictionary<Guid, T>? target,
        IReadOnlyDictionary<Guid, T>? source)
    {
        if (source is null)
        {
            return;
        }

        // A source that is non-null but empty still creates the target, which then makes HasVideos
        // or HasPosters true with no entries.
        target ??= new ConcurrentDictionary<Guid, T>();
        foreach (var kvp in source)
        {
            target[kvp.Key] = kvp.Value;
        }
    }

    /// <summary>
    /// Each dictionary is copied into a new one, so later Sets on either cache stay apart, but the
    /// asset and init info objects themselves are shared.
    /// </summary>
    public AiAvatarGenerationSessionCache Copy() => new()
    {
        videosByJob = CopyCache(videosByJob),
        generationFailureByJob = CopyCache(generationFailureByJob),
        aiConnectIdsByJob = CopyCache(aiConnectIdsByJob),
        generationRequestIdsByJob = CopyCache(generationRequestIdsByJob),
        replacedPlaceholderByJob = CopyCache(replacedPlaceholderByJob),
        postersByJob = CopyCache(postersByJob)
    };

    /// <summary>
    /// True once the dictionary exists; no entries are ever removed here, so after a SetVideo it
    /// means at least one video is cached.
    /// </summary>
    public bool HasVideos => videosByJob != null;

    public bool HasPosters => postersByJob != null;

    private static ConcurrentDictionary<Guid, T>? CopyCache<T>(IDictionary<Guid, T>? source)
        => source is null ? null : new ConcurrentDictionary<Guid, T>(source);
}
