/*
 * Generates one image from a text description on top of the ImageToolBase hooks and reports the
 * run through an ImageToolProgress. PrepArgs gives each call a new iteration id.
 * StartImageGenerationAsync requests, downloads and stores the image under that id in
 * EditImageIterationService. The success result hands the id back so a later insert or edit can
 * find it.
 */
using Zaldaren;
using GenerateImageToolResult = ElbeLia.AI.Chat.Tools.Images.Results.GenerateImageToolResult;
using System.ComponentModel;
using Zaldaren.Design.Ai;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.Tools.Images.Args;
using ElbeLia.AI.Chat.Tools.Images.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Utils;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.Images;

[Description("Generates an image based on the image description, style, and size format.")]
internal sealed class GenerateImageTool(
    IAiConnect aiConnectApi,
    IAiConnectionHelper aiConnectionHelper,
    IStorylineContext storylineContext,
    AiConnectImagesHelper aiConnectImagesHelper,
    EditImageIterationService editImageIterationService)
    : ImageToolBase<GenerateImageToolArgs, GenerateImageToolResult>(
        aiConnectApi,
        aiConnectionHelper,
        storylineContext,
        aiConnectImagesHelper,
        editImageIterationService)
{
    public override string TaskTypeOverride => "image:generate";

    protected override void PrepArgs(GenerateImageToolArgs args)
    {
        // Each call gets a new key; the same value is the key passed to AddIteration and the id
        // returned in the success message.
        args.CurrentIterationId = CommonUtils.GetUniqueKey(Guid.NewGuid());
    }

    protected override Task StartImageOperationAsync(
        ImageToolProgress progress,
        GenerateImageToolArgs args,
        EventHandler? retryHandler,
        CancellationToken cancellationToken)
    {
        return StartImageGenerationAsync(progress, args, cancellationToken, retryHandler);
    }

    protected override GenerateImageToolResult CreateSuccessResult(ImageToolProgress progress, GenerateImageToolArgs args)
    {
        // The message carries the iteration id the caller needs to insert or edit the image later.
        var resultMessage = new ImageToolResponse("Image generation has been initiated.", args.CurrentIterationId);
        var result = ToolResult.Success<GenerateImageToolResult>(resultMessage);
        result.Args = args;
        result.Progress = progress;
        return result;
    }

    protected override GenerateImageToolResult CreateFailureResult(ImageToolProgress progress, GenerateImageToolArgs args, string message)
    {
        var result = ToolResult.Failure<GenerateImageToolResult>(message);
        result.Args = args;
        result.Progress = progress;
        result.SendReturnValue = true;
        return result;
    }

    protected override IToolResult? GetInvalidArgsFailureResult(GenerateImageToolArgs args)
    {
        return null;
    }

    private async Task StartImageGenerationAsync(
        ImageToolProgress progress,
        GenerateImageToolArgs args,
        CancellationToken cancellationToken,
        EventHandler? retryHandler)
    {
        // The linked source is handed to the session and can cancel this request on its own, while
        // the caller's token still cancels it too; the using disposes the source when the method
        // returns.
        using var linkedCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        var cancelled = false;
        try
        {
            var size = aiConnectImagesHelper.GetSize(args.Format);
            var originalDescription = args.Description;
            // An empty or null CustomStyle picks the default style id; anything else picks the
            // custom style id.
            var style = EnumExtensions.GetIdAttribute(string.IsNullOrEmpty(args.CustomStyle)
                ? AiImageStyle.DefaultStyle
                : AiImageStyle.CustomImageStyle);

            var data = new AiImageGenerationData(
                originalDescription,
                style,
                args.CustomStyle,
                args.Format.GetIdAttribute(),
                string.Empty);

            var responseTask = aiConnectApi.GetImagesAsync(
                originalDescription,
                aiConnectImagesHelper.GetSizeApiString(size),
                args.CustomStyle,
                1,
                storylineContext.Project.Guid.ToString(),
                linkedCancellationTokenSource.Token);

            // The session gets the pending task and the linked source. It is published through
            // SetSession before the await, so observers of the progress can reach the running
            // request.
            var session = new AiImageGenerationSession(
                data,
                responseTask,
                linkedCancellationTokenSource,
                "chat",
                1);
            progress.SetSession(session, data, size);

            var response = await responseTask.ConfigureAwait(true);

            var imageDownloadUrl = response.Outputs.FirstOrDefault();
            var (imageSource, imageBytes) = await aiConnectImagesHelper.DownloadImageAsync(imageDownloadUrl, linkedCancellationTokenSource.Token).ConfigureAwait(true);
            // A missing or empty download ends with a generic error; the finally block still
            // completes the progress as not cancelled.
            if (imageBytes is null || imageBytes.Length == 0)
            {
                progress.SetImageStatusUnavailable();
                return;
            }

            editImageIterationService.AddIteration(
                args.CurrentIterationId,
                new ImageIterationData(imageBytes, data, imageDownloadUrl, args.CurrentIterationId));
            // Once the image is stored, the session drops its reference to the token source; the
            // using disposes that source on exit.
            session.CancellationTokenSource = null;
            if (!string.IsNullOrEmpty(imageDownloadUrl))
            {
                session.PrefetchedImages = [new AiImagePrefetchedImage(imageDownloadUrl, imageBytes, imageSource)];
            }

            progress.SetImage(imageSource, imageBytes, imageDownloadUrl);
        }
        catch (Exception exception)
        {
            // Cancellation sets cancelled to true, so Complete(false) keeps IsComplete false and
            // the retry handler is not removed. Together with Generating being false, this is the
            // only state in which RequestRetry succeeds.
            if (exception is TaskCanceledException || cancellationToken.IsCancellationRequested)
            {
                cancelled = true;
                return;
            }

            var errors = aiConnectImagesHelper.GetErrorsForException(exception, nameof(StartImageGenerationAsync));
            progress.SetErrors(errors);
        }
        finally
        {
            // Every path ends here, so Generating always becomes false. After any outcome other
            // than cancellation, IsComplete is true and the retry handler, if one was given, is
            // removed.
            progress.Complete(!cancelled);
            if (!cancelled && retryHandler is not null)
            {
                progress.RetryRequested -= retryHandler;
            }
        }
    }
}
