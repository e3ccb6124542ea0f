using System.Linq;
using System.Collections.Concurrent;
using System.Drawing;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.AltText.Services;
using Zaldaren.Drawing;
using Zaldaren.Model;
using JetBrains.Annotations;
using Microsoft.VisualStudio.Threading;
using AppTask = System.Threading.Tasks.Task;
using System;
using System.Collections.Generic;

namespace ElbeLia.Ai.Images;

[PublicAPI]
internal sealed class AiGeneratedImageAltTextHelper : IAiGeneratedImageAltTextHelper, IDisposable
{
    private readonly IAiAltTextGenerationService aiAltTextGenerationService;
    private readonly JoinableTaskFactory joinableTaskFactory;
    private readonly IErrorReporter errorReporter;
    private readonly IDisposable projectFileSubscription;
    /// <summary>
    /// Guards both dictionaries together so that the replacement, the staleness check and the
    /// cleanup each see a consistent pair of entries.
    /// </summary>
    private readonly object altTextCoordinatorLock = new();
    /// <summary>
    /// Holds the sequence number of the newest request per asset; a task may apply its result only
    /// while this still equals its own number.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, long> latestAltTextSequenceByAsset = new();
    /// <summary>
    /// Holds the cancellation source of the one live request per asset; a newer request removes,
    /// cancels and disposes the previous one.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, CancellationTokenSource> cancellationTokensByAsset = new();

    public AiGeneratedImageAltTextHelper(IAiAltTextGenerationService aiAltTextGenerationService, JoinableTaskFactory joinableTaskFactory, IMessageDispatcher messageDispatcher, IScheduler scheduler, IErrorReporter errorReporter)
    {
        this.aiAltTextGenerationService = aiAltTextGenerationService;
        this.joinableTaskFactory = joinableTaskFactory;
        this.errorReporter = errorReporter;

        projectFileSubscription = messageDispatcher
            .Observe(
                typeof(ProjectFileBase<IProject>.Messages.Loaded),
                typeof(ProjectFileBase<IProject>.Messages.Closed))
            .ObserveOn(scheduler)  // Deliver lifecycle notifications on the scheduler
            .Subscribe(_ =>
            {
                // Both loading and closing a project drop all pending work, so no result computed
                // against the previous project can be applied afterwards.
                ResetForProjectLifecycleChange();
            });
    }


    /// <summary>
    /// Disposes the subscription to project lifecycle messages (loaded/closed events).
    /// Safe to call multiple times.
    /// </summary>
    public void Dispose()
    {
        projectFileSubscription?.Dispose();
    }

    /// <summary>
    /// Starts asynchronous generation of alternative text for an AI-generated image asset.
    /// Feature gated: only proceeds if the AI Assistant subscription is available and the asset
    /// has AI generation data attached.
    /// </summary>
    /// <param name="asset">The asset (expected to be mutable and AI-generated) to generate alt-text for.</param>
    /// <param name="imageBytes">PNG bytes of the image to analyze for alt-text generation.</param>
    public void TryStartAssetAltTextForAiGeneratedImage(IAsset asset, byte[] imageBytes)
    {
        if (!Features.AiAssistantSubscription.IsAvailable())
            return;

        // A null or empty byte array starts no work and leaves any existing request for the asset
        // untouched.
        if (imageBytes is not { Length: > 0 })
            return;

        if (asset is not IMutableAsset mutableAsset || mutableAsset.GenerationData is not AiImageGenerationData)
            return;

        // Create alt-text generation task and send exceptions to error reporter
        StartAssetAltTextGenerationAsync(mutableAsset, imageBytes).Forget();
    }

    /// <summary>
    /// Resets alt-text generation state when project lifecycle changes (load/close).
    /// Cancels all in-flight alt-text operations and clears tracking state to prevent stale results
    /// from being applied to a new/different project.
    /// </summary>
    private void ResetForProjectLifecycleChange()
    {
        lock (altTextCoordinatorLock)
        {
            // Cancel and dispose all in-flight alt-text generation tasks
            foreach (var assetGuid in cancellationTokensByAsset.Keys.ToArray())
            {
                // TryRemove makes sure each source is cancelled and disposed by only one path,
                // even if a finishing task's cleanup is racing for it.
                if (cancellationTokensByAsset.TryRemove(assetGuid, out var cts))
                {
                    try { cts.Cancel(); }
                    catch (ObjectDisposedException) { /* Already disposed */ }
                    cts.Dispose();
                }
            }
            // Clearing the sequences makes every in-flight task fail its staleness check,
            // including any that ignore the cancelled token. Numbering restarts at 1 for the next
            // request.
            latestAltTextSequenceByAsset.Clear();
        }
    }

    /// <summary>
    /// Core async workflow for generating alt-text for an asset.
    /// 
    /// Execution flow:
    /// 1. Take next sequence number (canceling prior task for this asset)
    /// 2. Extract image from bytes (background thread)
    /// 3. Call AI service to generate alt-text (async, non-UI)
    /// 4. Switch to main thread and apply to asset (if sequence is still latest)
    /// 5. Clean up tracking state (if we are still the owner)
    /// 
    /// Cancellation behavior:
    /// - Each new call for the same asset cancels the prior task and increments sequence
    /// - Before applying results, checks if this task is still owner via sequence lookup
    /// - Only the latest task applies alt-text; stale/superseded results are ignored
    /// - All exceptions except cancellation are reported via error reporter
    /// 
    /// Threading notes:
    /// - Image extraction and AI calls run on background thread (ConfigureAwait(false))
    /// - Switching to main thread before asset mutation (required by UI/asset model)
    /// - Lock held during sequence tracking and application to prevent races
    /// </summary>
    private async AppTask StartAssetAltTextGenerationAsync(IMutableAsset mutableAsset, byte[] imageBytes)
    {
        // The GUID is captured once because it keys both tracking maps and the shape update.
        var assetGuid = mutableAsset.Guid;

        // If another alt-text generation was already in-flight for this asset,
        // cancel it before starting a new one. Increment the sequence so the
        // newest request can win.
        var mySequence = TakeNextAltTextSequence(assetGuid, out var cancellationToken, out var newCts);

        // Declared outside the try so that the finally block can dispose the image on every path.
        Image? image = null;
        try
        {
            // Extract image on background thread for responsiveness
            image = await ImageExtensions.ExtractImageAsync(imageBytes).ConfigureAwait(continueOnCapturedContext: false);

            // This check skips the AI call when the request was superseded while the image was
            // being decoded.
            cancellationToken.ThrowIfCancellationRequested();
            await TryApplyAltTextAsync(mutableAsset, image, mySequence, assetGuid, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }
        catch (OperationCanceledException)
        {
            // Another request superseded this one; do nothing.
        }
        catch (Exception e)
        {
            // Unexpected failure; report asynchronously without blocking.
            errorReporter.SendSilentlyAsync(e).Forget();
        }
        finally
        {
            // Only remove/dispose if we are still the owner for this asset.
            // If a newer request already replaced the CTS, don't touch it.
            CleanupAssetTrackingIfOwner(assetGuid, mySequence, newCts);

            image?.Dispose();
        }
    }

    /// <summary>
    /// Takes the next alt-text generation sequence number for an asset, canceling any prior task.
    /// 
    /// Cancellation flow:
    /// 1. Check for existing CTS for this asset
    /// 2. If exists: cancel it (triggers cancellation of prior task) and dispose
    /// 3. Create new CTS and store for future cancellation
    /// 4. Return the sequence number that was assigned to this request
    /// 
    /// The sequence number is used to detect superseded results. If prior task tries to
    /// apply its result after this sequence has advanced, the sequence check fails and
    /// the result is silently discarded (only the latest alt-text is applied).
    /// 
    /// Thread-safe via coordinator lock.
    /// </summary>
    /// <param name="assetGuid">The asset whose sequence to advance.</param>
    /// <param name="cancellationToken">Token to pass to the new task for cancellation detection.</param>
    /// <param name="newCts">The new CTS to return for later disposal.</param>
    /// <returns>The sequence number assigned to this request.</returns>
    private long TakeNextAltTextSequence(Guid assetGuid, out CancellationToken cancellationToken, out CancellationTokenSource newCts)
    {
        lock (altTextCoordinatorLock)
        {
            // Cancel any prior in-flight task for this asset
            if (cancellationTokensByAsset.TryRemove(assetGuid, out var existing))
            {
                // Cancelling before the new source is stored makes the older task drop out at its
                // next token check. Its own cleanup then finds a different source and leaves this
                // one alone.
                existing.Cancel();
                existing.Dispose();
            }

            // Create and store new CTS for this request
            newCts = new CancellationTokenSource();
            cancellationTokensByAsset[assetGuid] = newCts;
            cancellationToken = newCts.Token;

            // Assign sequence number to this request
            return latestAltTextSequenceByAsset.AddOrUpdate(assetGuid, 1, (_, current) => current + 1);
        }
    }

    /// <summary>
    /// Applies generated alt-text to the asset and all shapes consuming it,
    /// but only if the sequence is still the latest (i.e., no newer request superseded this one).
    /// This ensures only the most recent alt-text is applied, even if prior tasks completed later.
    /// </summary>
    private async AppTask TryApplyAltTextAsync(IMutableAsset mutableAsset, Image image, long mySequence,Guid assetGuid,CancellationToken cancellationToken)
    {
        try
        {
            // Run AI on pool thread
            var altText = await aiAltTextGenerationService
                .GenerateAiAltTextAsync(image, cancellationToken)
                .ConfigureAwait(false);

            // The service call may finish without observing the token, so cancellation is checked
            // again before switching to the main thread.
            cancellationToken.ThrowIfCancellationRequested();

            // IMPORTANT: switch before the validity check + mutation
            await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

            // Cancellation may happen while waiting for the main thread, and the asset must not be
            // changed after that.
            cancellationToken.ThrowIfCancellationRequested();

            lock (altTextCoordinatorLock)
            {
                // Don't apply stale results.
                if (!latestAltTextSequenceByAsset.TryGetValue(assetGuid, out var latest) || latest != mySequence)
                    return;

                mutableAsset.SetAltText(altText);
                // Distinct makes a shape that consumes the asset more than once receive the text
                // only once.
                foreach (var shape in mutableAsset.Consumers.OfType<IShape>().Distinct())
                {
                    // The asset GUID is passed so that the shape can tell which of its images the
                    // text belongs to.
                    shape.SetAltText(altText, assetGuid);
                }
            }
        }
        catch (OperationCanceledException)
        {
            // expected on superseded requests
        }
        catch (Exception e)
        {
            // Exceptions are handled here, so the caller's finally block still runs cleanup in
            // every case.
            errorReporter.SendSilentlyAsync(e).Forget();
        }
    }

    /// <summary>
    /// Cleans up tracking state after the AI alt-text generation operation completes or is cancelled,
    /// but only if this task owns the tracking entry (i.e., it wasn't superseded).
    /// Prevents stale results from overwriting newer work and prevents memory leaks from long-lived
    /// dictionaries and disposed CTSs.
    /// </summary>
    /// <remarks>
    /// This method runs only if ownership is confirmed:
    /// - Uses AssetGuid as the unique owner key for both coordinator maps
    /// - Uses Sequence number to detect if a newer task has progressed
    /// - Only disposes CTS if this task owns it (not replaced by a newer task)
    /// - Only removes sequence entry if this task owns it (not overwritten)
    /// 
    /// This ensures stale tasks don't clean up state being actively used by newer tasks.
    /// </remarks>
    /// <param name="assetGuid">The asset whose state to potentially clean up.</param>
    /// <param name="mySequence">The sequence number assigned to this task.</param>
    /// <param name="myCts">The CTS created for this task (for cancellation/disposal).</param>
    private void CleanupAssetTrackingIfOwner(Guid assetGuid, long mySequence, CancellationTokenSource myCts)
    {
        lock (altTextCoordinatorLock)
        {
            // Only dispose the CTS if it's still ours (newer tasks may have replaced it)
            if (((ICollection<KeyValuePair<Guid, CancellationTokenSource>>)cancellationTokensByAsset).Remove(new KeyValuePair<Guid, CancellationTokenSource>(assetGuid, myCts)))
            {
                myCts.Dispose();
            }

            // Only remove the sequence entry if it still matches ours (newer tasks may have advanced it)
            ((ICollection<KeyValuePair<Guid, long>>)latestAltTextSequenceByAsset).Remove(new KeyValuePair<Guid, long>(assetGuid, mySequence));
        }
    }
}
