/*
 * Hands a generated image to the project as PNG bytes, either replacing the picture currently
 * selected on the stage, inserting a new picture, or adding it to the media library. Each path
 * encodes on the thread pool, returns to the main thread and then calls the stage service or
 * storyline context, under a token linked to both the caller's and this object's own cancellation.
 * It remembers which image it last put into each picture, and raises CanReplaceChanged only when
 * replace availability, the selected picture or that picture's asset actually differs from the
 * stored snapshot. Dispose unhooks the context event and cancels any export still in flight.
 */
namespace ElbeLia.Ai.Images;

using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

using AI.Chat.Tools.Images;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Microsoft.VisualStudio.Threading;

/// <summary>Project-output adapter that carries a generated image into its selected stage target.</summary>
internal sealed class AiImageEditOutput : IAiImageEditOutput, IDisposable
{
    /// <summary>
    /// Maps each picture this adapter replaced to the image it wrote and the asset the picture held
    /// right after, so a later check can tell whether the selection still shows that exact image.
    /// </summary>
    private readonly Dictionary<IChangePicture, (BitmapSource Image, IAsset? Asset)> replaced = [];
    private readonly IAiGeneratedImageStageService stageService;
    private readonly IStorylineContext storylineContext;
    private readonly JoinableTaskFactory joinableTaskFactory;
    /// <summary>
    /// Its token is linked into every export, so Dispose can cut off pending encodes and stage
    /// calls that callers did not cancel.
    /// </summary>
    private readonly CancellationTokenSource exportCancellation = new();
    private bool canReplace;
    private IChangePicture? selectedPicture;
    private IAsset? selectedAsset;
    private bool isDisposed;

    /// <summary>Creates an output adapter over a stage service and the current project.</summary>
    public AiImageEditOutput(
        IAiGeneratedImageStageService stageService,
        IStorylineContext storylineContext,
        JoinableTaskFactory joinableTaskFactory)
    {
        this.stageService = stageService;
        this.storylineContext = storylineContext;
        this.joinableTaskFactory = joinableTaskFactory;
        // Seeds the snapshot so the first context update only raises CanReplaceChanged when
        // something really changed since construction.
        canReplace = CanReplace;
        (selectedPicture, selectedAsset) = ReadSelectedPicture();
        // Static event subscription; it is removed in Dispose, which must run or this instance
        // stays referenced by FormatterContext.
        FormatterContext.UpdateContext += OnUpdateContext;
    }

    /// <inheritdoc />
    public event EventHandler? CanReplaceChanged;

    /// <inheritdoc />
    public bool CanReplace => stageService.TryGetSingleSelectedReplaceablePicture(out _);

    /// <inheritdoc />
    public bool SelectedPictureShows(BitmapSource image) => image is not null
        && stageService.TryGetSingleSelectedReplaceablePicture(out IChangePicture? picture)
        && replaced.TryGetValue(picture, out (BitmapSource Image, IAsset? Asset) replacement)
        && ReferenceEquals(replacement.Image, image)
        && ReferenceEquals(replacement.Asset, picture.Asset);

    /// <inheritdoc />
    public void Dispose()
    {
        // Dispose can run more than once, for example from a forced close and then from the
        // dialog's Closed handler; the flag makes the later calls do nothing.
        if (isDisposed)
        {
            return;
        }

        isDisposed = true;
        FormatterContext.UpdateContext -= OnUpdateContext;
        // Cancels the shared source, which faults any export awaiting a linked token with
        // OperationCanceledException.
        exportCancellation.Cancel();
    }

    /// <inheritdoc />
    public async Task<bool> ReplaceAsync(BitmapSource image, AiImageGenerationData generationData, CancellationToken cancellationToken)
    {
        // Returns false without encoding when no replaceable picture is selected.
        if (!stageService.TryGetSingleSelectedReplaceablePicture(out IChangePicture? picture))
        {
            return false;
        }

        using CancellationTokenSource export = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, exportCancellation.Token);
        byte[] png = await EncodePngAsync(image, export.Token).ConfigureAwait(true);
        // A false result from the stage service leaves the replaced map and snapshot untouched.
        if (!await stageService.TryReplaceTargetPictureAsync(null, png, generationData, null, picture, export.Token).ConfigureAwait(true))
        {
            return false;
        }

        // For a vector asset the selection is read again after the replacement and that picture
        // becomes the key, because SelectedPictureShows looks up the currently selected picture;
        // otherwise the original picture is used.
        IChangePicture key = picture.Asset is IVectorAsset && stageService.TryGetSingleSelectedReplaceablePicture(out IChangePicture? vectorPlaceholder)
            ? vectorPlaceholder
            : picture;
        // Storing key.Asset as read now lets SelectedPictureShows return false once the picture's
        // asset is swapped for another one.
        replaced[key] = (image, key.Asset);
        // The replacement may change the selection or its asset, so the snapshot is refreshed and
        // listeners are told.
        NotifyIfSelectionChanged();
        return true;
    }

    /// <inheritdoc />
    public async Task<bool> InsertAsync(BitmapSource image, AiImageGenerationData generationData, CancellationToken cancellationToken)
    {
        using CancellationTokenSource export = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, exportCancellation.Token);
        byte[] png = await EncodePngAsync(image, export.Token).ConfigureAwait(true);
        return !string.IsNullOrEmpty(await stageService.InsertPictureAndLinkIterationAsync(null, png, null, generationData, export.Token).ConfigureAwait(false));
    }

    /// <inheritdoc />
    public async Task<bool> AddToMediaLibraryAsync(BitmapSource image, AiImageGenerationData generationData, CancellationToken cancellationToken)
    {
        using CancellationTokenSource export = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, exportCancellation.Token);
        byte[] png = await EncodePngAsync(image, export.Token).ConfigureAwait(true);
        return storylineContext.AddToMediaLibrary(png, generationData) is not null;
    }

    /// <summary>Encodes PNG bytes on the thread pool and returns on the main thread.</summary>
    private async Task<byte[]> EncodePngAsync(BitmapSource image, CancellationToken cancellationToken)
    {
        // Switches to a thread-pool thread so PNG encoding does not block the UI.
        await TaskScheduler.Default;
        // Cancellation is only checked before encoding; once EncodePng starts it runs to the end.
        cancellationToken.ThrowIfCancellationRequested();
        byte[] png = EncodePng(image);
        // Throws if the token is canceled while waiting for the main thread, so the encoded bytes
        // are dropped.
        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
        return png;
    }

    /// <summary>
    /// Writes the image as a single PNG frame into memory and returns a copy of the buffer.
    /// </summary>
    private static byte[] EncodePng(BitmapSource image)
    {
        var encoder = new PngBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(image));
        using var stream = new MemoryStream();
        encoder.Save(stream);
        return stream.ToArray();
    }

    private void OnUpdateContext(object? sender, UpdateContextEventArgs e) => NotifyIfSelectionChanged();

    private void NotifyIfSelectionChanged()
    {
        bool available = CanReplace;
        (IChangePicture? picture, IAsset? asset) = ReadSelectedPicture();
        // Compares by reference; e.g. the same picture now holding a new asset object fails the
        // second test, so the event fires even though CanReplace stays true.
        if (available == canReplace && ReferenceEquals(picture, selectedPicture) && ReferenceEquals(asset, selectedAsset))
        {
            return;
        }

        canReplace = available;
        selectedPicture = picture;
        selectedAsset = asset;
        CanReplaceChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Returns the selected picture and its current asset, or two nulls when there is no
    /// replaceable selection.
    /// </summary>
    private (IChangePicture? Picture, IAsset? Asset) ReadSelectedPicture()
    {
        return stageService.TryGetSingleSelectedReplaceablePicture(out IChangePicture? picture)
            ? (picture, picture.Asset)
            : (null, null);
    }
}
