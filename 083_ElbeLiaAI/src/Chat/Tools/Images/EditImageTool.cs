/*
 * Runs an image-edit tool for the chat. It checks the arguments, fills in per-run ids and a
 * transparency flag, then sends the edit either to the Qwen workflow or to the AI connect
 * image-edit endpoint. A source image can be an attachment from the latest chat message batch, a
 * picture shape found by id or selection, or a stored previous iteration. Every successful result
 * is stored in the iteration service under the run's CurrentIterationId, and the image is pushed
 * into the progress object. The edit path reads the ids and the transparency flag that PrepArgs
 * sets, so PrepArgs has to run on the args first.
 */
using Zaldaren;
using EditImageToolResult = ElbeLia.AI.Chat.Tools.Images.Results.EditImageToolResult;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Images.Args;
using ElbeLia.AI.Chat.Tools.Images.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Chat.Workflows.QwenImageEdit;
using ElbeLia.AI.Chat.Workflows.QwenImageEdit.Models;
using ElbeLia.AI.Properties;
using ElbeLia.AI.Utils;
using Zaldaren.ThreeSixty.Model;
using Microsoft.Extensions.Logging;
using Serilog;
using ILogger = Serilog.ILogger;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.Images;

/// <summary>
/// The first five dependencies go to ImageToolBase. editImageIterationService is also used directly
/// here, for iteration lookup, storage and reset.
/// </summary>
[Description("Edits an image based on a description, style, and size format.")]
internal sealed class EditImageTool(
    IAiConnect aiConnectApi,
    IAiConnectionHelper aiConnectionHelper,
    IStorylineContext storylineContext,
    AiConnectImagesHelper aiConnectImagesHelper,
    EditImageIterationService editImageIterationService,
    ProjectModelHelper projectModelHelper,
    IAiGeneratedImageStageService aiGeneratedImageStageService,
    IQwenImageEditWorkflow qwenImageEditWorkflow,
    ILogger logger)
    : ImageToolBase<EditImageToolArgs, EditImageToolResult>(
        aiConnectApi,
        aiConnectionHelper,
        storylineContext,
        aiConnectImagesHelper,
        editImageIterationService)
{
    public override ResponseType ResponseType => ResponseType.Generation;

    public override void Reset()
    {
        base.Reset();
        // Also resets the iteration service, which PreviousIteration sources and
        // ResolveInitialIterationId read from.
        editImageIterationService.Reset();
    }

    protected override void PrepArgs(EditImageToolArgs args)
    {
        // A fresh key for each run. A successful edit stores its iteration under this key.
        args.CurrentIterationId = CommonUtils.GetUniqueKey(Guid.NewGuid());
        // Must come after the line above, because ResolveInitialIterationId returns
        // CurrentIterationId when no previous iteration is found.
        args.InitialIterationId = ResolveInitialIterationId(args);
        // Computed once here. StartImageEditAsync reads it to choose between the Qwen path and the
        // default path.
        args.SourceImageHasTransparency = TryDetectMainSourceImageTransparency(args);
    }

    protected override Task StartImageOperationAsync(ImageToolProgress progress, EditImageToolArgs args, EventHandler retryHandler, CancellationToken cancellationToken)
        => StartImageEditAsync(progress, args, retryHandler, cancellationToken);

    protected override EditImageToolResult CreateSuccessResult(ImageToolProgress progress, EditImageToolArgs args)
    {
        // The text is an instruction for the chat model, not for the user. It carries
        // CurrentIterationId so the reply can refer to the iteration being produced.
        var result = ToolResult.Success<EditImageToolResult>(new ImageToolResponse(
            "Tell the user their changes will soon be added to the image. IMPORTANT: Phrase this in future tense. The image will display once generation is complete",
            args.CurrentIterationId));
        result.Args = args;
        result.Progress = progress;
        return result;
    }

    protected override EditImageToolResult CreateFailureResult(ImageToolProgress progress, EditImageToolArgs args, string message)
    {
        var result = ToolResult.Failure<EditImageToolResult>(message);
        result.Args = args;
        result.Progress = progress;
        // Only the failure result sets SendReturnValue. The success result leaves it unchanged.
        result.SendReturnValue = true;
        return result;
    }

    /// <summary>
    /// Checks run in a fixed order: plain description, edit description, non-empty source list,
    /// then each source item. The first failure is returned, and null means the arguments are
    /// valid.
    /// </summary>
    protected override IToolResult GetInvalidArgsFailureResult(EditImageToolArgs args)
    {
        if (string.IsNullOrWhiteSpace(args.PlainTextDescription))
        {
            return ToolResult.Failure("A short description of the image edit is required.");
        }

        if (string.IsNullOrWhiteSpace(args.Description))
        {
            return ToolResult.Failure("A description of how to edit the image is required.");
        }

        if (args.SourceImages == null || args.SourceImages.Count < 1)
        {
            return ToolResult.Failure("At least one source image (sourceImages) is required.");
        }

        foreach (var item in args.SourceImages)
        {
            var itemValidation = ValidateSourceItem(item);
            if (itemValidation != null)
            {
                return itemValidation;
            }
        }

        return null;

        // Returns a failure for a single item whose source cannot be found right now, or null when
        // it can.
        IToolResult ValidateSourceItem(EditImageSourceItem item)
        {
            switch (item.Source)
            {
                case EditImageSource.Attachment:
                    // Only the most recent attachment batch counts. Attachments from earlier
                    // messages are never considered.
                    var attachments = GetLatestAttachmentBatch();
                    if (attachments == null || attachments.Count < 1)
                    {
                        return ToolResult.Failure("No image attachments found, please attach an image or specify a picture on the slide or previous iteration to edit.");
                    }
                    // The index is checked against the batch size first, so an index that is out
                    // of range gets its own message rather than the generic "no attachments" one.
                    if (item.AttachmentIndex < 0 || item.AttachmentIndex >= attachments.Count)
                    {
                        return ToolResult.Failure("The attachmentIndex is not valid for the number of image attachments in the current message.");
                    }
                    var attachment = GetAttachmentForIndex(item.AttachmentIndex);
                    if (attachment?.FullSizeImageBytes == null)
                    {
                        return ToolResult.Failure("No image attachments found, please attach an image or specify a picture on the slide or previous iteration to edit.");
                    }
                    break;
                case EditImageSource.Shape:
                    var picture = GetPictureForItem(item);
                    if (picture == null)
                    {
                        return ToolResult.Failure("Could not find the picture shape. Please select one and try again.");
                    }
                    break;
                case EditImageSource.PreviousIteration:
                    // An empty IterationId is passed as null, so a blank id and a missing id are
                    // handled the same way.
                    var iteration = editImageIterationService.GetIterationOrLast(string.IsNullOrEmpty(item.IterationId) ? null : item.IterationId);
                    if (iteration == null)
                    {
                        return ToolResult.Failure("Could not find the previous iteration. Please attach an image or select a picture on stage and try again.");
                    }
                    break;
                default:
                    // An unknown source kind throws instead of returning a failure result.
                    throw new ArgumentOutOfRangeException(nameof(item.Source));
            }

            return null;
        }
    }

    /// <summary>
    /// Only the first PreviousIteration item decides the result. If that iteration is found, its
    /// InitialIterationId is reused, so edits chained on earlier edits share one root. Example:
    /// editing iteration B, whose InitialIterationId is A, gives A. Editing only an attachment
    /// gives the new CurrentIterationId.
    /// </summary>
    private string ResolveInitialIterationId(EditImageToolArgs args)
    {
        var previousIterationItem = args.SourceImages?.FirstOrDefault(s => s.Source == EditImageSource.PreviousIteration);
        if (previousIterationItem == null)
        {
            return args.CurrentIterationId;
        }

        var iteration = editImageIterationService.GetIterationOrLast(string.IsNullOrEmpty(previousIterationItem.IterationId) ? null : previousIterationItem.IterationId);
        if (iteration == null)
        {
            return args.CurrentIterationId;
        }

        return iteration.InitialIterationId;
    }

    /// <summary>
    /// Checks only SourceImages[0]. Any share of see-through pixels above zero counts as
    /// transparent. Any exception, including from decoding, returns false, which keeps the run on
    /// the default model.
    /// </summary>
    private bool TryDetectMainSourceImageTransparency(EditImageToolArgs args)
    {
        if (args.SourceImages == null || args.SourceImages.Count < 1)
        {
            return false;
        }

        try
        {
            var mainSourceItem = args.SourceImages[0];
            switch (mainSourceItem.Source)
            {
                case EditImageSource.Attachment:
                    var attachmentBytes = GetAttachmentForIndex(mainSourceItem.AttachmentIndex)?.FullSizeImageBytes;
                    if (attachmentBytes == null || attachmentBytes.Length <= 0)
                    {
                        return false;
                    }

                    using (var attachmentImage = attachmentBytes.ToImage())
                    {
                        return SeeThroughPixels.ShareOf(attachmentImage) > 0d;
                    }
                case EditImageSource.Shape:
                    var picture = GetPictureForItem(mainSourceItem);
                    if (picture == null)
                    {
                        return false;
                    }

                    // GetFullImage's wrapper is disposed after the check. A null wrapper or a null
                    // image counts as not transparent.
                    using (var imageData = picture.GetFullImage())
                    {
                        var pictureImage = imageData?.Image;
                        return pictureImage != null && SeeThroughPixels.ShareOf(pictureImage) > 0d;
                    }
                case EditImageSource.PreviousIteration:
                    var iterationBytes = editImageIterationService.GetIterationOrLast(string.IsNullOrEmpty(mainSourceItem.IterationId) ? null : mainSourceItem.IterationId)?.ImageBytes;
                    if (iterationBytes == null || iterationBytes.Length <= 0)
                    {
                        return false;
                    }

                    using (var iterationImage = iterationBytes.ToImage())
                    {
                        return SeeThroughPixels.ShareOf(iterationImage) > 0d;
                    }
                default:
                    throw new ArgumentOutOfRangeException(nameof(mainSourceItem.Source));
            }
        }
        catch
        {
            return false;
        }
    }

    private async Task StartImageEditAsync(ImageToolProgress progress, EditImageToolArgs args, EventHandler retryHandler, CancellationToken cancellationToken)
    {
        // The linked source wraps the caller's token, and every awaited call gets the linked
        // token. The caller's own token is still checked in the catch to tell a user cancellation
        // from a timeout.
        using var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

        // These two values are set in the try and catch blocks and read in the finally block,
        // which decides how progress completes.
        var cancelled = false;
        var completeMessage = "";
        var operationStopwatch = Stopwatch.StartNew();
        try
        {
            // Only the plain description, custom style and format id are filled in. The other two
            // fields are empty strings.
            var aiImageGenerationData = new AiImageGenerationData(args.PlainTextDescription, string.Empty, args.CustomStyle, args.Format.GetIdAttribute(), string.Empty);
            progress.SetGenerationData(aiImageGenerationData);

            // Qwen is used when transparency is asked for or the main source already has
            // transparent pixels. Example: an attached PNG with even one transparent pixel goes to
            // Qwen without being asked.
            var useQwen = args.TransparencyRequested || args.SourceImageHasTransparency;
            logger.Information(
                "Editing an image with {ImageModel}: transparency requested {TransparencyRequested}, source transparent {SourceImageHasTransparency}",
                useQwen ? "Qwen" : "the default model",
                args.TransparencyRequested,
                args.SourceImageHasTransparency);

            if (useQwen)
            {
                // Returning here still runs the finally block, so progress completes on the Qwen
                // path too.
                await EditWithQwenAsync(progress, args, aiImageGenerationData, cancellationTokenSource.Token).ConfigureAwait(false);
                return;
            }

            // A source that fails to load ends the run with that error text as the completion
            // message. No error list is set on progress.
            if (!TryBuildBaseImagesAndInitialIterationId(args, out var imageDataList, out var initialIterationId, out var completeOnFailureMessage))
            {
                completeMessage = completeOnFailureMessage;
                return;
            }

            // The resolution parameter is based on the first source image's size only.
            var baseImageSize = GetBaseImageSize(imageDataList);
            var aspectRatio = GetAspectRatio(args);
            // When GetAspectRatio returns null, auto-detection is switched on and no ratio is
            // sent.
            var request = new AiConnectImageEditRequest
            {
                ImagePrompt = args.Description,
                ShouldAutoDetectImageRatio = aspectRatio == null,
                ImageAspectRatio = aspectRatio,
                BaseImages = imageDataList.Select(imageData => imageData.UriDataString).ToArray(),
                ImageResolution = aiConnectImagesHelper.GetImageResolutionParameter(baseImageSize),
                Metadata = new AiConnectMetadata { ResourceId = storylineContext.Project.Guid.ToString() },
            };
            // The size in MB sums the data URI string lengths and divides by 1024 twice. Example:
            // 3,145,728 characters logs as 3.00 MB. Characters are only an estimate of bytes.
            Loggers.AiImages.LogInformation($"Starting image edit: {request.BaseImages.Length} images, resolution {request.ImageResolution}, total payload ~{request.BaseImages.Sum(img => img.Length) / 1024.0 / 1024.0:F2} MB");

            var response = await aiConnectApi.PostImageEditAsync(request, cancellationTokenSource.Token).ConfigureAwait(false);

            // Only the first output is used. If there are no outputs, the image is marked
            // unavailable.
            var imageDownloadUrl = response.Outputs.FirstOrDefault();
            if (imageDownloadUrl == null)
            {
                progress.SetImageStatusUnavailable();
                return;
            }

            // An empty URL skips the download and ends in the unavailable branch below.
            var (imageSource, imageBytes) = string.IsNullOrEmpty(imageDownloadUrl)
                ? (null, null)
                : await aiConnectImagesHelper.DownloadImageAsync(imageDownloadUrl, cancellationTokenSource.Token).ConfigureAwait(false);

            if (imageBytes == null || imageBytes.Length == 0)
            {
                progress.SetImageStatusUnavailable();
                return;
            }

            // The iteration records the source kind of the first item only, even when several
            // images were sent.
            var selectedSourceItem = args.SourceImages[0].Source;
            // The iteration is stored before progress gets the image, so it can already be looked
            // up when the image is shown.
            editImageIterationService.AddIteration(
                args.CurrentIterationId,
                new ImageIterationData(imageBytes, aiImageGenerationData, imageDownloadUrl, initialIterationId, selectedSourceItem));
            progress.SetImage(imageSource, imageBytes, imageDownloadUrl);
        }
        catch(Exception e)
        {
            // The order of these checks matters. Load errors from the Qwen path become the
            // completion message. A TaskCanceledException while the caller's token is still live
            // is treated as a timeout. Any other TaskCanceledException, or any exception after the
            // caller cancelled, counts as a user cancellation. Everything else is mapped to errors
            // by the helper.
            if (e is SourceLoadException)
            {
                completeMessage = e.Message;
            }
            else if (e is TaskCanceledException && !cancellationToken.IsCancellationRequested)
            {
                // Infrastructure timeout - not a user cancellation
                Loggers.AiImages.LogWarning("Image edit operation timed out at infrastructure level after {DurationMs} ms. Request: {RequestPreview}..., Images: {ImageCount}",
                    operationStopwatch.ElapsedMilliseconds,
                    args.Description?.Substring(0, Math.Min(100, args.Description?.Length ?? 0)),
                    args.SourceImages?.Count ?? 0);
                
                // A timeout is reported as a single Timeout error.
                var errors = new List<AiImageErrorType> { AiImageErrorType.Timeout };
                progress.SetErrors(errors);
            }
            else if (e is TaskCanceledException || cancellationToken.IsCancellationRequested)
            {
                // User cancellation
                cancelled = true;
            }
            else
            {
                var errors = aiConnectImagesHelper.GetErrorsForException(e, "StartImageEditAsync");
                progress.SetErrors(errors);
            }
        }
        finally
        {
            // Every run that was not cancelled completes with true, even after errors, and
            // unsubscribes the retry handler. A cancelled run completes with false and keeps the
            // handler attached.
            if (!cancelled)
            {
                progress.Complete(true, completeMessage);
                if (retryHandler != null)
                {
                    progress.RetryRequested -= retryHandler;
                }
            }
            else
            {
                progress.Complete(false, "");
            }
        }
    }

    /// <summary>
    /// Loads every source as an Image. The first is the main image and the rest are passed as extra
    /// images. A load error is thrown as SourceLoadException, which StartImageEditAsync turns into
    /// the completion message. The images are disposed once EditAsync finishes or throws, so the
    /// workflow cannot use them after it returns.
    /// </summary>
    private async Task EditWithQwenAsync(ImageToolProgress progress, EditImageToolArgs args, AiImageGenerationData generationData, CancellationToken cancellationToken)
    {
        var images = new List<Image>();
        QwenImageEditResult result;
        try
        {
            foreach (var sourceItem in args.SourceImages)
            {
                // On success, the ImageResult is added to the list through its implicit conversion
                // to Image.
                var loadResult = LoadImage(sourceItem);
                if (loadResult.Error is { } loadError)
                {
                    throw new SourceLoadException(loadError);
                }
                images.Add(loadResult);
            }

            var request = new QwenImageEditRequest(
                images[0],
                images.Skip(1).ToList(),
                args.PlainTextDescription,
                args.Description,
                GetAspectRatio(args),
                args.TransparencyRequested,
                storylineContext.Project.Guid.ToString());

            result = await qwenImageEditWorkflow.EditAsync(request, cancellationToken).ConfigureAwait(false);
        }
        finally
        {
            // Runs whether loading or the workflow fails, releasing every image loaded so far.
            images.ForEach(image => image.Dispose());
        }

        // A null workflow result marks the image as unavailable and stores no iteration.
        if (result is null)
        {
            progress.SetImageStatusUnavailable();
            return;
        }

        editImageIterationService.AddIteration(
            args.CurrentIterationId,
            new ImageIterationData(result.ImageBytes, generationData, result.DownloadUrl, args.InitialIterationId, args.SourceImages[0].Source));
        progress.SetImage(result.DisplayImage, result.ImageBytes, result.DownloadUrl);
    }

    /// <summary>
    /// Converts each source into a data URI and size pair. It stops at the first load error and
    /// returns false with that error as the message. On success it also outputs the resolved
    /// initial iteration id.
    /// </summary>
    private bool TryBuildBaseImagesAndInitialIterationId(
        EditImageToolArgs args,
        out List<(string UriDataString, Size Size)> imageDataList,
        out string initialIterationId,
        out string completeOnFailureMessage)
    {
        imageDataList = null;
        initialIterationId = null;
        completeOnFailureMessage = null;

        var builtList = new List<(string UriDataString, Size Size)>();
        foreach (var sourceItem in args.SourceImages)
        {
            // Each loaded image is disposed at the end of its loop pass, after it has been
            // converted.
            using var loadResult = LoadImage(sourceItem);
            if (loadResult.Error is { } loadError)
            {
                completeOnFailureMessage = loadError;
                return false;
            }
            // The ImageResult is converted implicitly to its Image here.
            builtList.Add(aiConnectImagesHelper.GetImageEditDataUri(loadResult));
        }

        // Can only be reached with an empty source list, because every item either adds an entry
        // or returns early.
        if (builtList.Count < 1)
        {
            completeOnFailureMessage = "At least one source image (sourceImages) is required.";
            return false;
        }

        // Resolved again from the iteration service at this point, not taken from
        // args.InitialIterationId.
        initialIterationId = ResolveInitialIterationId(args);
        imageDataList = builtList;
        return true;
    }

    /// <summary>
    /// The image model restricts the final image's aspect ratio to a fixed set. Use the
    /// requested ratio only when it is one of those allowed values; otherwise let the model
    /// pick one from the source image.
    /// </summary>
    private static string GetAspectRatio(EditImageToolArgs args)
    {
        // The ratio is trimmed and then matched exactly. Example: " 16:9 " becomes "16:9" and is
        // accepted, while "16:10" or "16/9" give null, so the ratio is auto-detected.
        var requestedAspectRatio = args.ImageAspectRatio?.Trim();
        return requestedAspectRatio is not null && Array.IndexOf(AllowedAspectRatios, requestedAspectRatio) >= 0
            ? requestedAspectRatio
            : null;
    }

    /// <summary>
    /// The aspect ratio strings that the model supports.
    /// </summary>
    private static readonly string[] AllowedAspectRatios =
        ["1:1", "3:2", "2:3", "3:4", "4:3", "4:5", "5:4", "9:16", "16:9", "21:9", "1:4", "4:1", "1:8", "8:1"];

    /// <summary>
    /// Marks a source-load failure so the catch in StartImageEditAsync can show its message as the
    /// completion text.
    /// </summary>
    private sealed class SourceLoadException(string message) : Exception(message);

    /// <summary>
    /// Holds either a loaded image or an error text, with the other left null. The implicit
    /// conversions let LoadImage return a string or an Image directly.
    /// </summary>
    private sealed record ImageResult(Image Image, string Error) : IDisposable
    {
        public static implicit operator Image(ImageResult result)
        {
            return result.Image;
        }

        // implicit operator for string to Result
        public static implicit operator ImageResult(string error)
        {
            return new ImageResult(null, error);
        }

        // implicit operator for Image to Result
        public static implicit operator ImageResult(Image img)
        {
            return new ImageResult(img, null);
        }

        public void Dispose()
        {
            // Disposing a result that holds only an error does nothing.
            Image?.Dispose();
        }
    }

    /// <summary>
    /// A missing source returns a resource error string instead of throwing. An unknown source kind
    /// still throws.
    /// </summary>
    private ImageResult LoadImage(EditImageSourceItem source)
    {
        switch (source.Source)
        {
            case EditImageSource.Attachment:
                var attachment = GetAttachmentForIndex(source.AttachmentIndex);
                var attachmentBytes = attachment?.FullSizeImageBytes;
                if (attachmentBytes is null)
                {
                    return Resources.EditImageErrorNoAttachment;
                }
                return attachmentBytes.ToImage();
            case EditImageSource.Shape:
                var picture = GetPictureForItem(source);
                if (picture is null)
                {
                    return Resources.EditImageErrorNoShape;
                }

                using (var imageData = picture.GetFullImage())
                {
                    // The shape's image is copied into a new Bitmap, so the result stays usable
                    // after imageData is disposed at the end of the using block.
                    return new Bitmap(imageData.Image);
                }
            case EditImageSource.PreviousIteration:
                var iteration = editImageIterationService.GetIterationOrLast(string.IsNullOrEmpty(source.IterationId) ? null : source.IterationId);
                if (iteration is null)
                {
                    return Resources.EditImageErrorNoPreviousiteration;
                }

                // Unlike the transparency check, the iteration's bytes are not checked for null or
                // empty here.
                return iteration.ImageBytes.ToImage();
            default:
                throw new ArgumentOutOfRangeException(nameof(source.Source));
        }
    }

    /// <summary>
    /// Falls back to a 1×1 size when there is no source image data.
    /// </summary>
    private static Size GetBaseImageSize(IReadOnlyList<(string UriDataString, Size Size)> imageDataList)
    {
        if (imageDataList is null || imageDataList.Count < 1)
        {
            return new Size(1, 1);
        }

        return imageDataList[0].Size;
    }

    private IReadOnlyCollection<IChatAttachment> GetLatestAttachmentBatch()
    {
        // The latest batch is the last entry in the attachment history. It is null when the
        // history is empty.
        return ChatMessageService.AttachmentHistory.LastOrDefault();
    }

    private IChatAttachment GetAttachmentForIndex(int index)
    {
        var attachments = GetLatestAttachmentBatch();
        if (attachments is null || index < 0 || index >= attachments.Count)
        {
            return null;
        }
        // Skip and FirstOrDefault are used because the batch is only an IReadOnlyCollection, with
        // no indexer.
        return attachments.Skip(index).FirstOrDefault();
    }

    private IPictureShape GetPictureForItem(EditImageSourceItem item)
    {
        return GetPictureByShapeIdOrSelection(item.PictureShapeId);
    }

    /// <summary>
    /// Resolves the picture shape to edit: first the explicit shape id, then any resolvable
    /// picture among the currently selected shapes.
    /// </summary>
    private IPictureShape GetPictureByShapeIdOrSelection(string pictureShapeId)
    {
        // An explicit shape id is tried first. If it does not resolve to a picture, the selection
        // is searched instead.
        if (!string.IsNullOrEmpty(pictureShapeId))
        {
            var shape = projectModelHelper.GetShapeFromId(pictureShapeId);
            var pictureFromShapeId = aiGeneratedImageStageService.TryResolvePictureFromShape(shape);
            if (pictureFromShapeId is not null)
            {
                return pictureFromShapeId;
            }
        }

        // The first selected shape that resolves to a picture wins. The order of the other shapes
        // does not matter once one matches.
        foreach (var shape in storylineContext.CurrentSlideBase.SelectedShapes)
        {
            var picture = aiGeneratedImageStageService.TryResolvePictureFromShape(shape);
            if (picture is not null)
            {
                return picture;
            }
        }

        return null;
    }
}
