/*
 * Edits an image through an AI image-edit request and tracks each result as an iteration. The
 * overrides are hooks for ImageToolBase. PrepArgs assigns iteration ids and picks the latest
 * attachment. GetInvalidArgsFailureResult rejects missing descriptions or an unavailable source
 * image, and StartImageOperationAsync runs StartImageEditAsync. That method turns the chosen
 * source (attachment bytes, a picture shape on the slide, or a stored earlier iteration) into a
 * data URI, posts the edit, downloads the first output, stores it in editImageIterationService and
 * hands it to the progress object. The iteration service is state shared by PrepArgs, validation,
 * the edit itself and Reset.
 */
using System.Collections.Generic;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.Tools.Args.Images;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Properties;
using ElbeLia.AI.Utils;
using Zaldaren.ThreeSixty.Model;
using System.ComponentModel;
using System.Drawing;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.Images
{
    [Description("Edits an image based on a description, style, and size format.")]
    internal sealed class LegacyImageEditTool : ImageToolBase<LegacyImageEditArgs, LegacyImageEditToolResult>
    {
        public override ResponseType ResponseType => ResponseType.Generation;

        /// <summary>
        /// Model identifier sent both in the generation data recorded on progress and in the edit
        /// request.
        /// </summary>
        private const string EditModelId = "nano-banana-2";
        private readonly ProjectModelHelper projectModelHelper;

        public LegacyImageEditTool(
            IAiConnect aiConnectApi,
            IAiConnectionHelper aiConnectionHelper,
            IStorylineContext storylineContext,
            AiConnectImagesHelper aiConnectImagesHelper,
            EditImageIterationService editImageIterationService,
            ProjectModelHelper projectModelHelper)
            : base(
                aiConnectApi,
                aiConnectionHelper,
                storylineContext,
                aiConnectImagesHelper,
                editImageIterationService)
        {
            this.projectModelHelper = projectModelHelper;
        }

        protected override void PrepArgs(LegacyImageEditArgs args)
        {
            // A fresh id for each call; the new image is stored under this id once the edit
            // succeeds.
            args.CurrentIterationId = CommonUtils.UniqueKey(Guid.NewGuid());
            // Edits of an earlier iteration inherit its InitialIterationId, so a chain of edits
            // keeps the id of its first image. If no iteration is found, or the source is an
            // attachment or a shape, the chain starts at the current id.
            args.InitialIterationId = args.ImageSource == EditImageSource.PreviousIteration
                ? editImageIterationService.GetIterationOrLast(args.IterationId)?.InitialIterationId ?? args.CurrentIterationId
                : args.CurrentIterationId;
            if (args.ImageSource == EditImageSource.Attachment)
            {
                // Takes the first attachment of the most recent entry in AttachmentHistory, or
                // null when there is none.
                args.Attachment = ChatMessageService.AttachmentHistory.LastOrDefault()?.FirstOrDefault();
            }
        }

        protected override Task StartImageOperationAsync(
            ImageToolProgress progress,
            LegacyImageEditArgs args,
            EventHandler retryHandler,
            CancellationToken cancellationToken)
            => StartImageEditAsync(progress, args, retryHandler, cancellationToken);

        protected override LegacyImageEditToolResult CreateSuccessResult(ImageToolProgress progress, LegacyImageEditArgs args)
        {
            // The text returned to the model asks it to answer in future tense; the image itself
            // reaches the user through progress.SetImage in StartImageEditAsync.
            var result = ToolResult.Success<LegacyImageEditToolResult>(
                new ImageToolResponse("Tell the user their changes will soon be added to the image. IMPORTANT: Phrase this in future tense. The image will display once generation is complete", args.CurrentIterationId),
                null);
            result.Args = args;
            result.Progress = progress;
            return result;
        }

        protected override LegacyImageEditToolResult CreateFailureResult(
            ImageToolProgress progress,
            LegacyImageEditArgs args,
            string message)
        {
            var result = ToolResult.Failure<LegacyImageEditToolResult>(message);
            result.Args = args;
            result.Progress = progress;
            result.SendReturnValue = true;
            return result;
        }

        protected override IToolResult? GetInvalidArgsFailureResult(LegacyImageEditArgs args)
        {
            // Returning null means the args passed every check.
            if (string.IsNullOrWhiteSpace(args.PlainTextDescription))
            {
                return ToolResult.Failure("A short description of the image edit is required.");
            }

            if (string.IsNullOrWhiteSpace(args.Description))
            {
                return ToolResult.Failure("A description of how to edit the image is required.");
            }

            switch (args.ImageSource)
            {
                // Sources are checked here and looked up again in StartImageEditAsync, which
                // reports a failure through progress if that second lookup finds nothing.
                case EditImageSource.Attachment:
                    if (!ChatMessageService.AttachmentHistory.Any())
                    {
                        return ToolResult.Failure("No image attachments found, please attach an image or specify a picture on the slide or previous iteration to edit.");
                    }

                    break;
                case EditImageSource.Shape:
                    if (GetPicture(args) is null)
                    {
                        return ToolResult.Failure("Could not find the picture shape. Please select one and try again.");
                    }

                    break;
                case EditImageSource.PreviousIteration:
                    if (editImageIterationService.GetIterationOrLast(args.IterationId) is null)
                    {
                        return ToolResult.Failure("Could not find the previous iteration. Please attach an image or select a picture on stage and try again.");
                    }

                    break;
                default:
                    // Any enum value other than the three handled ones throws instead of returning
                    // a failure result.
                    throw new ArgumentOutOfRangeException(nameof(args.ImageSource));
            }

            return null;
        }

        public override void Reset()
        {
            base.Reset();
            // Clearing the iteration history means later PreviousIteration edits cannot find
            // images made before the reset.
            editImageIterationService.Reset();
        }

        private async Task StartImageEditAsync(ImageToolProgress progress, LegacyImageEditArgs args, EventHandler retryHandler, CancellationToken cancellationToken)
        {
            // Requests use the linked token, but the catch filters below test the caller's token
            // to tell a caller cancellation apart from other cancellations.
            using var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            var cancelled = false;
            try
            {
                var aiImageGenerationData = new AiImageGenerationData(args.PlainTextDescription, string.Empty, args.CustomStyle, args.Format.GetIdAttribute(), EditModelId);
                progress.SetGenerationData(aiImageGenerationData);
                // Attachment and shape edits start a new chain; the PreviousIteration case
                // replaces this value with the stored iteration's initial id.
                string initialIterationId = args.CurrentIterationId;
                (string baseDataUri, Size originalSize) imageEdit;
                switch (args.ImageSource)
                {
                    case EditImageSource.Attachment:
                        var imageBytes = args.Attachment?.FullSizeImageBytes;
                        // Returns inside the try still run the finally block, which calls
                        // progress.Complete again with an empty message.
                        if (imageBytes is null)
                        {
                            progress.Complete(true, ElbeLia.AI.Properties.Resources.EditImageErrorNoAttachment);
                            return;
                        }

                        imageEdit = aiConnectImagesHelper.GetImageEditDataUri(imageBytes);
                        break;
                    case EditImageSource.Shape:
                        IPictureShape? shape = GetPicture(args);
                        if (shape is null)
                        {
                            progress.Complete(true, ElbeLia.AI.Properties.Resources.EditImageErrorNoShape);
                            return;
                        }

                        // The image container is disposed at the end of the using block, so the
                        // data URI is built inside it.
                        using (IImageContainer imageContainer = shape.GetFullImage())
                        {
                            imageEdit = aiConnectImagesHelper.GetImageEditDataUri(imageContainer.Image);
                        }

                        break;
                    case EditImageSource.PreviousIteration:
                        ImageIterationData? iterationData = editImageIterationService.GetIterationOrLast(args.IterationId);
                        if (iterationData is null)
                        {
                            progress.Complete(true, ElbeLia.AI.Properties.Resources.EditImageErrorNoPreviousiteration);
                            return;
                        }

                        initialIterationId = iterationData.InitialIterationId;
                        imageEdit = aiConnectImagesHelper.GetImageEditDataUri(iterationData.ImageBytes);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(args.ImageSource));
                }

                // The original size selects the resolution parameter, and the aspect ratio is left
                // to auto-detection.
                var edit = new AiConnectImageEditRequest
                {
                    ModelId = EditModelId,
                    ImagePrompt = args.Description,
                    ShouldAutoDetectImageRatio = true,
                    BaseImages = new[] { imageEdit.baseDataUri },
                    ImageResolution = aiConnectImagesHelper.GetImageResolutionParameter(imageEdit.originalSize),
                    Metadata = new AiConnectMetadata
                    {
                        ResourceId = storylineContext.Project.Guid.ToString(),
                    }
                };

                // ConfigureAwait(true) resumes on the captured context, so the progress calls
                // after each await run there.
                var result = await aiConnectApi.PostImageEditAsync(edit, cancellationTokenSource.Token).ConfigureAwait(true);
                var imageDownloadUrl = result.Outputs.FirstOrDefault();
                // A missing output URL, an empty one, or an empty download all end as unavailable,
                // without setting an error.
                if (imageDownloadUrl == null)
                {
                    progress.SetImageStatusUnavailable();
                    return;
                }

                var image = string.IsNullOrEmpty(imageDownloadUrl) ? (null, null) : await aiConnectImagesHelper.DownloadImageAsync(imageDownloadUrl, cancellationTokenSource.Token).ConfigureAwait(true);
                if (image.Item2 is null || image.Item2.Length == 0)
                {
                    progress.SetImageStatusUnavailable();
                    return;
                }

                // Recording the iteration under CurrentIterationId before SetImage lets a later
                // PreviousIteration edit find this image by that id.
                editImageIterationService.AddIteration(
                    args.CurrentIterationId,
                    new ImageIterationData(image.Item2, aiImageGenerationData, imageDownloadUrl, initialIterationId, args.ImageSource));

                progress.SetImage(image.Item1, image.Item2, imageDownloadUrl);
            }
            catch (TaskCanceledException) when (!cancellationToken.IsCancellationRequested)
            {
                // A TaskCanceledException while the caller's token is not cancelled is reported as
                // a timeout.
                progress.SetErrors(new List<AiImageErrorType>(1) { AiImageErrorType.Timeout });
            }
            catch (TaskCanceledException)
            {
                cancelled = true;
            }
            catch (Exception) when (cancellationToken.IsCancellationRequested)
            {
                // Once the caller has cancelled, any exception counts as a cancellation rather
                // than an error.
                cancelled = true;
            }
            catch (Exception e)
            {
                // Other exceptions are mapped to error types by the helper, tagged with this
                // method's name.
                var errors = aiConnectImagesHelper.GetErrorsForException(e, nameof(StartImageEditAsync));
                progress.SetErrors(errors);
            }
            finally
            {
                // Complete runs on every path, with !cancelled as its first argument. The retry
                // handler is detached only when not cancelled, so after a cancellation it stays
                // subscribed to RetryRequested.
                progress.Complete(!cancelled, "");
                if (!cancelled)
                {
                    if (retryHandler is not null)
                    {
                        progress.RetryRequested -= retryHandler;
                    }
                }
            }
        }

        private IPictureShape? GetPicture(LegacyImageEditArgs args)
        {
            // An explicit shape id wins; if it does not resolve to a picture, the first selected
            // shape that does is used.
            if (!string.IsNullOrEmpty(args.PictureShapeId))
            {
                IPictureShape? shapeFromGuid = TryResolvePictureFromShape(projectModelHelper.GetShapeFromId(args.PictureShapeId));
                if (shapeFromGuid != null)
                {
                    return shapeFromGuid;
                }
            }

            foreach (var shape in storylineContext.CurrentSlideBase.SelectedShapes)
            {
                IPictureShape? pic = TryResolvePictureFromShape(shape);
                if (pic != null)
                {
                    return pic;
                }
            }

            return null;
        }

        private static IPictureShape? TryResolvePictureFromShape(IShape? shape)
        {
            switch (shape)
            {
                // A marker whose embedded media is an image resolves to its Picture; if that check
                // fails, the shape is tried against the next case. Anything else, including null,
                // yields null.
                case IMarkerShape marker when TryGetMarkerEmbeddedImagePicture(marker, out IPictureShape? fromMarker):
                    return fromMarker;

                case IPictureShape pictureShape:
                    return pictureShape;
            }

            return null;
        }

        private static bool TryGetMarkerEmbeddedImagePicture(
            IMarkerShape marker,
            out IPictureShape? picture)
        {
            picture = null;
            // All three conditions must hold: media is present, the asset object exists, and the
            // asset is of an image type.
            if (!marker.HasMedia || marker.MediaAsset is null || !marker.MediaAsset.AssetType.IsImage())
            {
                return false;
            }

            picture = marker.Picture;
            return picture != null;
        }
    }
}
