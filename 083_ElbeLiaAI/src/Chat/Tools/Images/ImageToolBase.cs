using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai;
using Zaldaren.Design.UI;
using Zaldaren.Undo;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Utils;
using Zaldaren.ThreeSixty.Model;
using Microsoft.VisualStudio.Threading;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.Images;

/// <summary>
/// The image tools' common run: the arguments are checked, the image service's status is asked, and the
/// image operation starts without being awaited; the tool returns at once and the picture, the errors and
/// the end arrive through the <see cref="ImageToolProgress"/> that the result carries. A retry asked for on
/// the progress starts the operation again.
/// </summary>
internal abstract class ImageToolBase<TArgs, TResult>(
    IAiConnect aiConnectApi,
    IAiConnectionHelper aiConnectionHelper,
    IStorylineContext storylineContext,
    AiConnectImagesHelper aiConnectImagesHelper,
    EditImageIterationService editImageIterationService)
    : AsyncToolBase<TArgs> where TResult : IToolResult
{
    public override ResponseType ResponseType => ResponseType.Generation;

    /// <summary>
    /// The chat's message service (its attachments); resolved when asked, as the chat is built after its tools.
    /// </summary>
    protected IChatMessageService ChatMessageService => ContainerFactoryBase.Container.Resolve<IChatMessageService>();

    protected abstract void PrepArgs(TArgs args);

    protected abstract Task StartImageOperationAsync(ImageToolProgress progress, TArgs args, EventHandler? retryHandler, CancellationToken cancellationToken);

    protected abstract TResult CreateSuccessResult(ImageToolProgress progress, TArgs args);

    protected abstract TResult CreateFailureResult(ImageToolProgress progress, TArgs args, string message);

    /// <summary>
    /// Null when the arguments can be used.
    /// </summary>
    protected abstract IToolResult? GetInvalidArgsFailureResult(TArgs args);

    protected override async Task<IToolResult> ExecuteAsync(string toolCallId, TArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        var invalidArgsResult = GetInvalidArgsFailureResult(args);
        if (invalidArgsResult != null)
        {
            return invalidArgsResult;
        }

        PrepArgs(args);

        var progress = new ImageToolProgress();
        EventHandler? retryHandler = null;
        retryHandler = (_, _) =>
            StartImageOperationWithStatusAsync(progress, args, GetRetryToken(cancellationToken), retryHandler).Forget();
        progress.RetryRequested += retryHandler;

        var statusFailureResult = await GetImageStatusFailureResultAsync(progress, args).ConfigureAwait(false);
        if (statusFailureResult != null)
        {
            return statusFailureResult;
        }

        StartImageOperationAsync(progress, args, retryHandler, cancellationToken).Forget();
        return CreateSuccessResult(progress, args);
    }

    private async Task<IToolResult?> GetImageStatusFailureResultAsync(ImageToolProgress progress, TArgs args)
    {
        var imageStatus = await aiConnectionHelper.GetImageStatusAsync(aiConnectApi).ConfigureAwait(true);
        if (imageStatus == null)
        {
            progress.SetImageStatusUnavailable();
            progress.Complete();
            return CreateFailureResult(progress, args, "Image generation is currently unavailable.");
        }

        if (imageStatus.Demand == "high")
        {
            progress.SetHighTrafficError();
            progress.Complete();
            return CreateFailureResult(progress, args, "Image generation is experiencing high traffic.");
        }

        return null;
    }

    private async Task StartImageOperationWithStatusAsync(ImageToolProgress progress, TArgs args, CancellationToken cancellationToken, EventHandler? retryHandler)
    {
        if (await GetImageStatusFailureResultAsync(progress, args).ConfigureAwait(false) != null)
        {
            if (retryHandler != null)
            {
                progress.RetryRequested -= retryHandler;
            }

            return;
        }

        await StartImageOperationAsync(progress, args, retryHandler, cancellationToken).ConfigureAwait(false);
    }

    private static CancellationToken GetRetryToken(CancellationToken cancellationToken) =>
        cancellationToken.IsCancellationRequested ? CancellationToken.None : cancellationToken;
}
