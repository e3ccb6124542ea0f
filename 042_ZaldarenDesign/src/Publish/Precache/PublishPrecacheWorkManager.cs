/*
 * Queues background video encodings for shapes that compress on publish, so that their output is
 * already in the player cache when publishing. AddShapeOrAsset builds one request per precache
 * language and distinct asset. It adds them to the pending list and to the waiting queue shared
 * with the workers, then wakes the workers. Workers report back through OnRequestComplete, which
 * records the resulting cache key. RemoveShapeOrAsset cancels a shape's requests and marks keys
 * that no other entry holds as obsolete; UncacheEncodingsAsync later removes those keys from the
 * cache off the UI thread. All four collections are guarded by locking the WaitingRequests queue.
 */
using Zaldaren.Collections;
using Zaldaren.Configuration;
using System.Threading;
using System.Diagnostics;
using System.Linq;
using System.Runtime;
using System.Xml.Linq;
using Zaldaren.Design.Video.Publish;
using Zaldaren.Design.Video.Publish.Encoding;
using Zaldaren.Globalization.Translation;
using Zaldaren.Player;
using Microsoft.VisualStudio.Threading;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Enums;
using Zaldaren.Model;

namespace Zaldaren.Design.Publish.Precache;

internal sealed class PublishPrecacheWorkManager : IDisposable
{

    private readonly ILogger Logger;
    private readonly Lazy<IPlayerCache> LazyPlayerCache;
    private readonly IErrorReporter ErrorReporter;
    private readonly JoinableTaskFactory JoinableTaskFactory;

    /// <summary>
    /// Returns null when there is no project file or project, or when either is disposed or being
    /// disposed, so callers treat a closing project as no project.
    /// </summary>
    public static IProject? CurrentProject
    {
        get
        {
            var projectFile = ProjectFile.Current;
            if (projectFile == null || projectFile.IsDisposed || projectFile.IsDisposing)
            {
                return null;
            }

            var project = projectFile.Project;
            if (project == null || project.IsDisposed || project.IsDisposing)
            {
                return null;
            }

            return project;
        }
    }

    public PublishPrecacheWorkManager(
        Lazy<IPlayerCache> playerCache,
        IVideoPublishingEncoder encoder,
        JoinableTaskFactory joinableTaskFactory,
        IErrorReporter errorReporter,
        ILogger logger)
    {
        Logger = logger.ForContext("PublishPrecache", true);
        LazyPlayerCache = playerCache;
        JoinableTaskFactory = joinableTaskFactory;
        ErrorReporter = errorReporter;


        // The loop bound creates a single worker, numbered 1, which is given the shared queue and
        // the completion callback.
        for (int i = 0; i < 1; i++)
        {
            var worker = new PublishPrecacheWorker(i + 1,encoder, WaitingRequests, OnRequestComplete, Logger, errorReporter);
            Workers.Add(worker);
        }
    }

    /// <summary>
    /// Keys waiting to be removed from the player cache by UncacheEncodingsAsync.
    /// </summary>
    private readonly List<string> ObsoleteCacheKeys = new();
    /// <summary>
    /// The queue object also serves as the lock for every collection here, and it is handed to each
    /// worker.
    /// </summary>
    private readonly Queue<PublishPrecacheRequest> WaitingRequests = new();
    /// <summary>
    /// Requests not yet completed or removed, whether still queued or being encoded;
    /// CachedEncodings records which shape and asset produced which cache key.
    /// </summary>
    private readonly List<PublishPrecacheRequest> PendingRequests = new();
    private readonly List<CachedEncoding> CachedEncodings = new();
    private readonly List<PublishPrecacheWorker> Workers = new();

    public static PublishSetting CreatePublishSetting(string? publishSettingsXml)
    {
        return PublishSetting.FromXml(publishSettingsXml, "global_");
    }

    public void Dispose()
    {
        // Requests are cancelled and the bookkeeping cleared before the workers are stopped.
        CancelRequests();
        foreach (var worker in Workers)
        {
            worker.Stop();
        }
    }

    public void AddShapeOrAsset(IVideoShape shape, Guid? assetGuid, VideoEncodeReason encodeReason)
    {
        ThreadHelper.ThrowIfNotOnUIThread();
        var currentProject = CurrentProject;
        // Calls made while no project is open are ignored, as are shapes that are disposed or
        // belong to another project.
        if (currentProject == null 
            || ((ICollectionItem)shape).IsDisposed
            || ((IShape)shape).Project != currentProject)
        {
            return;
        }

        if (!shape.CompressOnPublish)
        {
            return;
        }

        var newRequests = CreateRequestList(shape, assetGuid, encodeReason);
        if (newRequests.Count == 0)
        {
            return;
        }

        // Both lists are filled under one lock, so OnRequestComplete cannot run for a request
        // before it is in PendingRequests.
        lock (WaitingRequests)
        {
            PendingRequests.AddRange(newRequests);
            foreach (var newRequest in newRequests)
            {
                WaitingRequests.Enqueue(newRequest);
            }
        }

        foreach (var worker in Workers)
        {
            // Workers are woken only after the lock is released.
            worker.CreateOrRestartWorkThread();
        }

        LogState("AddShapeOrAsset");
    }

    public void RemoveShapeOrAsset(IVideoShape shape, Guid? assetGuid = null)
    {
        ThreadHelper.ThrowIfNotOnUIThread();
        lock (WaitingRequests)
        {
            // A null assetGuid matches every request of the shape; otherwise only requests for
            // that asset match. Matches are cleaned up with cancel before they are removed from
            // the list.
            var shapePendingRequests = PendingRequests.Where(request => request.Shape == shape
                                                                        && (assetGuid == null || request.AssetGuid == assetGuid.Value)).ToList();
            foreach (var shapePendingRequest in shapePendingRequests)
            {
                shapePendingRequest.Cleanup(cancel: true);
            }
            PendingRequests.RemoveAll(request => request.Shape == shape && (assetGuid == null || request.AssetGuid == assetGuid.Value));


            var shapeCachedEncodings = CachedEncodings
                .Where(encoding => encoding.Shape == shape && (assetGuid == null || encoding.AssetGuid == assetGuid.Value))
                .ToList();

            foreach (var shapeCachedEncoding in shapeCachedEncodings)
            {
                // The key is kept in the cache if another entry still holds it. That entry may
                // belong to another shape, or, when a single asset is being removed, to another
                // asset of this shape.
                var otherShapeUsesCacheKey = OtherShapeUsesCacheKey(shapeCachedEncoding.CacheKey, shape, assetGuid);
                if (!otherShapeUsesCacheKey)
                {
                    Logger.Information("PublishPrecacheWorkManager uncaching video asset {AssetGuid} with key {CacheKey}...",
                        shapeCachedEncoding.AssetGuid, shapeCachedEncoding.CacheKey);
                    ObsoleteCacheKeys.Add(shapeCachedEncoding.CacheKey);
                }
            }

            CachedEncodings.RemoveAll(encoding => encoding.Shape == shape && (assetGuid == null || encoding.AssetGuid == assetGuid.Value));


            LogState("RemoveShapeOrAsset");
        }

    }
    /// <summary>
    /// The entries being removed are still in CachedEncodings when this runs. With
    /// excludedAssetGuid null, same-shape entries never count, so only other shapes keep the key.
    /// With a value, same-shape entries for a different asset count as well.
    /// </summary>
    private bool OtherShapeUsesCacheKey(string cacheKey, IVideoShape excludedShape, Guid? excludedAssetGuid)
    {
        return CachedEncodings.Any(encoding =>
            encoding.CacheKey == cacheKey &&
            (encoding.Shape != excludedShape ||
             (excludedAssetGuid.HasValue && encoding.AssetGuid != excludedAssetGuid.Value)));
    }
    public async Task UncacheEncodingsAsync()
    {
        List<string> obsoleteCacheKeys;
        lock (WaitingRequests)
        {
            // The keys are copied and cleared under the lock, so new obsolete keys can be added
            // while removal runs.
            if (ObsoleteCacheKeys.Count < 1)
                return;

            obsoleteCacheKeys = ObsoleteCacheKeys.ToList();
            ObsoleteCacheKeys.Clear();
        }

        // Do not do any async work while holding the lock
        await TaskScheduler.Default;

        foreach (var obsoleteCacheKey in obsoleteCacheKeys)
        {
            try
            {
                // Each key is removed on its own: a failure is logged and reported silently, and
                // the loop continues with the next key.
                LazyPlayerCache.Value.Remove(obsoleteCacheKey);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Exception uncaching key {CacheKey}", obsoleteCacheKey);
                ErrorReporter.SendSilentlyAsync(e).Forget();
            }
        }

        LogState("UncacheEncodings");
    }
    public void CancelRequests()
    {
        lock(WaitingRequests)
        {
            foreach (var worker in Workers)
            {
                // Current work is cancelled and each queued request cleaned up with cancel. All
                // bookkeeping is then dropped, including obsolete keys that have not yet been
                // removed from the cache.
                worker.CancelCurrentRequest();
            }
            while (WaitingRequests.Count > 0)
            {
                WaitingRequests.Dequeue().Cleanup(true);
            }
            PendingRequests.Clear();
            CachedEncodings.Clear();
            ObsoleteCacheKeys.Clear();
        }

        LogState("CancelRequests");
    }
    private List<PublishPrecacheRequest> CreateRequestList(IVideoShape shape, Guid? assetGuid, VideoEncodeReason encodeReason)
    {
        // With no open project there are no settings, so no requests are made.
        var publishSettings = CreatePlayerPublishSettings();
        if (publishSettings == null)
            return new List<PublishPrecacheRequest>();

        var shapeLanguages = shape.PrecachePublishLanguages();
        if (shapeLanguages.Count < 1)
            return new List<PublishPrecacheRequest>();
        // Each language gets its own randomly named media-input folder under the temporary
        // PublishPrecache folder.
        string tempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "PublishPrecache");

        var result = new List<PublishPrecacheRequest>();
        var cachedAssets = new HashSet<Guid>();
        foreach (var language in shapeLanguages)
        {
            // Each request owns its token source; every path that drops the request disposes it,
            // including the exception path.
            var cancellationTokenSource = new CancellationTokenSource();
            try
            {
                var mediaInputsPath = System.IO.Path.Combine(tempPath, $"{Guid.NewGuid():N}");
                var playerService = new PublishPrecachePlayerService(encodeReason, mediaInputsPath, LazyPlayerCache.Value, publishSettings, cancellationTokenSource.Token);

                var publishArgs = shape.CreatePrecachePublishArgs(playerService, language);
                if (publishArgs?.VideoAsset == null || !publishArgs.CompressOnPublish
                                                    || !PublishPrecacheWorker.ValidForEncoding(publishArgs
                                                        .VideoAsset))
                {
                    cancellationTokenSource.Dispose();
                    continue;
                }

                var cachedAssetGuid = publishArgs.VideoAsset?.Guid ?? Guid.Empty;
                // An asset is queued once per call. For example, if languages en and fr both
                // resolve to asset A, one request is made, from en, the first in order. When
                // assetGuid is given, other assets are skipped.
                if (cachedAssetGuid == Guid.Empty 
                    || (assetGuid != null && cachedAssetGuid != assetGuid.Value)
                    || !cachedAssets.Add(cachedAssetGuid))
                {
                    cancellationTokenSource.Dispose();
                    continue;
                }
               
                var newRequest = new PublishPrecacheRequest(playerService, cancellationTokenSource, shape, publishArgs.VideoAsset!.Guid, publishArgs);
                result.Add(newRequest);

            }
            catch (Exception e)
            {
                Logger.Error(e, "Exception creating pre-cache request for shape {ShapeGuid}, language {LanguageCode}, encode reason {EncodeReason}", ((ICollectionItem)shape).Guid, language?.Name, encodeReason);
                ErrorReporter.SendSilentlyAsync(e).Forget();
                cancellationTokenSource.Dispose();
            }
        }
        return result;
    }

    private PlayerPublishSettings? CreatePlayerPublishSettings()
    {
        var project = CurrentProject;
        if (project == null) return null;
        var publishSettings = CreatePublishSetting(project.PublishSettings);

        // Language settings are copied from the project only when the localization feature is
        // available; otherwise the settings parsed with the "global_" prefix are used as they are.
        if (Features.Localization.IsAvailable())
        {
            publishSettings.Language = project.Languages.DisplayLanguage;
            publishSettings.Languages = project.Languages.ToList();
            publishSettings.PrimaryLanguage = project.Languages.PrimaryLanguage;
            publishSettings.LanguageOutputType = project.PublishSetting.LanguageOutputType;
        }

        return new PlayerPublishSettings(publishSettings, string.Empty, string.Empty);
    }
    internal void OnRequestComplete(PublishPrecacheRequest completeRequest, EncodeAndSaveResults? results)
    {
        lock (WaitingRequests)
        {
            // Results of a cancelled request are not recorded, but the request leaves the pending
            // list in every case.
            if (results != null && !completeRequest.PlayerService.Cancelled)
            {
                var cacheKey = results.CacheKey;
                if (cacheKey != null)
                {
                    //If any existing cache entry exists with the same shape, asset guid, & cache key, skip it
                    var cacheEntryExists = CachedEncodings.Any(encoding =>
                        encoding.Shape == completeRequest.Shape
                        && encoding.AssetGuid == completeRequest.AssetGuid
                        && encoding.CacheKey == cacheKey);

                    if (!cacheEntryExists)
                    {
                        var newCacheEntry = new CachedEncoding(completeRequest.Shape, completeRequest.AssetGuid, cacheKey);
                        CachedEncodings.Add(newCacheEntry);
                    }
                }
            }

            PendingRequests.Remove(completeRequest);
        }
        LogState("RequestComplete");
    }
    private void LogState(string reason)
    {
        Logger.Debug("{WaitingRequests} WR · {PendingRequests} PR · {CachedEncodings} CE · {ObsoleteCacheKeys} OCK after {Reason}",
            WaitingRequests.Count,
            PendingRequests.Count,
            CachedEncodings.Count,
            ObsoleteCacheKeys.Count,
            reason
           );
    }
    /// <summary>
    /// One record per shape, asset and cache key; the same key can appear under several shapes,
    /// which is why removal checks OtherShapeUsesCacheKey first.
    /// </summary>
    private record CachedEncoding(IVideoShape Shape, Guid AssetGuid, string CacheKey);
}
