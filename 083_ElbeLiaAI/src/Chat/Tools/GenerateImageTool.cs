/*
 * Runs image generation as a chat tool that returns at once and finishes in the background.
 * ExecuteAsync checks the image status and returns a failure result if that check fails. Otherwise
 * it starts StartImageGenerationAsync without awaiting it and returns a success result holding a
 * GenerateImageToolProgress, which the background task shares and fills with the session, the
 * image or error flags. A retry handler on that progress runs the status check and generation
 * again with the same arguments.
 */
using Zaldaren.Threading.Tasks;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Utils;
using Zaldaren.ThreeSixty.Model;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Undo;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat;

namespace ElbeLia.AI.Chat.Tools
{
	[Description("Generates an image based on the image description, style, and size format.")]
	internal sealed class GenerateImageTool : AsyncToolBase<GenerateImageArgs>
	{
		private readonly IAiConnect aiConnectApi;
		private readonly IAiConnectionHelper aiConnectionHelper;
		private readonly IStorylineContext storylineContext;
		private readonly AiConnectImagesHelper aiConnectImagesHelper;

		/// <summary>
		/// Gets the response type.
		/// </summary>
		public override ResponseType ResponseType => ResponseType.Generation;

		/// <summary>
		/// Initialises a new instance of the <see cref="GenerateImageTool"/> class.
		/// </summary>
		public GenerateImageTool(IStorylineContext storylineContext, IAiConnect aiConnectApi, IAiConnectionHelper aiConnectionHelper, AiConnectImagesHelper aiConnectImagesHelper)
		{
			this.storylineContext = storylineContext;
			this.aiConnectApi = aiConnectApi;
			this.aiConnectionHelper = aiConnectionHelper;
			this.aiConnectImagesHelper = aiConnectImagesHelper;
		}

		/// <summary>
		/// Executes the tool asynchronously.
		/// </summary>
		protected override async Task<IToolResult> ExecuteAsync(string toolCallId, GenerateImageArgs args, IUndoGroup undoGroup, Action<UI.ViewModel.ToolResultBlocks.IToolResultBlock> setResultBlock, CancellationToken cancellationToken)
		{
			var progress = new GenerateImageToolProgress();
			// Declared as null first so the lambda can pass itself on, letting each run
			// unsubscribe this same delegate instance.
			EventHandler retryHandler = null;

			retryHandler = (_, _) =>
			{
				// A retry goes through the status check again before generating.
				JoinableTaskExtensions.Forget(StartImageGenerationWithStatusAsync(progress, args, GetRetryToken(cancellationToken), retryHandler));
			};

			progress.RetryRequested += retryHandler;

			var statusFailureResult = await GetImageStatusFailureResultAsync(progress, args).ConfigureAwait(false);
			if (statusFailureResult != null)
			{
				return statusFailureResult;
			}

			// Not awaited, so the tool call returns while generation continues; later state
			// reaches the caller through the progress in the result.
			JoinableTaskExtensions.Forget(StartImageGenerationAsync(progress, args, cancellationToken, retryHandler));

			var result = ToolResultBase.Success<GenerateImageToolResult>("Image generation has been initiated", null);
			result.GenerateImageArgs = args;
			result.Progress = progress;
			return result;
		}

		private async Task<IToolResult> GetImageStatusFailureResultAsync(GenerateImageToolProgress progress, GenerateImageArgs args)
		{
			var imageStatus = await aiConnectionHelper.GetImageStatusAsync(aiConnectApi).ConfigureAwait(true);
			// Each failure branch calls Complete() with IsComplete true, so RequestRetry refuses
			// it. A null status means unavailable, and a Demand of exactly "high" means high
			// traffic. Any other value returns null and lets generation go ahead.
			if (imageStatus == null)
			{
				progress.SetImageStatusUnavailable();
				progress.Complete();
				return CreateFailureResult(progress, args, "Image generation is currently unavailable.");
			}

			// Handle demand status
			if (imageStatus.Demand == "high")
			{
				progress.SetHighTrafficError();
				progress.Complete();
				return CreateFailureResult(progress, args, "Image generation is experiencing high traffic.");
			}
			return null;
		}

		private async Task StartImageGenerationAsync(GenerateImageToolProgress progress, GenerateImageArgs args, CancellationToken cancellationToken, EventHandler retryHandler)
		{
			// Cancelling the caller's token also cancels this source. The session holds this
			// source, so it can cancel the request without touching the caller's token.
			using var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

			bool cancelled = false;

			try
			{
				(string highQualityModel, string fastModel) = await aiConnectImagesHelper.GetModelsAsync().ConfigureAwait(true);
				var size = aiConnectImagesHelper.GetSize(args.Format);
				string imageDescription = args.Description;
				// A null or empty CustomStyle selects the built-in Zaldaren style; any text
				// selects Custom and is also sent with the request.
				string style = (string.IsNullOrEmpty(args.CustomStyle) ? AiImageStyle.Zaldaren : AiImageStyle.Custom).GetIdAttribute();
				string customstyle = args.CustomStyle;
				string selectedSizeId = args.Format.GetIdAttribute();
				string model = Features.AiImageModelToggle.IsAvailable() ? highQualityModel : fastModel;

				var generationData = new AiImageGenerationData(imageDescription, style, customstyle, selectedSizeId, model);

				// Requests one image tagged with the project's Guid. The task is passed to the
				// session before it is awaited.
				Task<AiConnectImagesResponse> imageGenerationTask = aiConnectApi.GetImagesAsync(model, imageDescription, aiConnectImagesHelper.GetSizeApiString(size), customstyle, 1, storylineContext.Project.Guid.ToString(), cancellationTokenSource.Token);

				var session = new AiImageGenerationSession(generationData, imageGenerationTask, cancellationTokenSource, "chat", 1);
				progress.SetSession(session, generationData, size);

				AiConnectImagesResponse imageResponse = await imageGenerationTask.ConfigureAwait(true);
				// Only the first output URL is used; if there are no outputs it is null.
				string imageDownloadUrl = imageResponse.Outputs.FirstOrDefault();
				(ImageSource imageSource, byte[] imageBytes) downloadedImage = await aiConnectImagesHelper.DownloadImageAsync(imageDownloadUrl).ConfigureAwait(true);

				// Cleared because the using declaration disposes the source when the method exits.
				session.CancellationTokenSource = null;
				// Prefetched only when both bytes and URL exist, but SetImage runs either way.
				if (downloadedImage.imageBytes != null && !string.IsNullOrEmpty(imageDownloadUrl))
				{
					session.PrefetchedImages = new[]
					{
						new AiImagePrefetchedImage(imageDownloadUrl, downloadedImage.imageBytes, downloadedImage.imageSource)
					};
				}

				progress.SetImage(downloadedImage.imageSource, downloadedImage.imageBytes, imageDownloadUrl);
			}
			catch (Exception ex)
			{
				// A TaskCanceledException, or any exception once the caller's token is cancelled,
				// counts as cancellation and sets no error flags.
				cancelled = ex is TaskCanceledException || cancellationToken.IsCancellationRequested;

				if (cancelled)
				{
					return;
				}

				var errorTypes = aiConnectImagesHelper.GetErrorsForException(ex, nameof(StartImageGenerationAsync));
				progress.SetErrors(errorTypes);
			}
			finally
			{
				// A cancelled run ends with IsComplete false, which leaves RequestRetry open and
				// keeps the handler. Every other outcome sets IsComplete true and removes the
				// handler, so later retries start nothing.
				progress.Complete(!cancelled);

				if (!cancelled && retryHandler != null)
				{
					progress.RetryRequested -= retryHandler;
				}
			}
		}

		private async Task StartImageGenerationWithStatusAsync(GenerateImageToolProgress progress, GenerateImageArgs args, CancellationToken cancellationToken, EventHandler retryHandler)
		{
			var statusFailureResult = await GetImageStatusFailureResultAsync(progress, args).ConfigureAwait(false);
			if (statusFailureResult != null)
			{
				if (retryHandler != null)
				{
					progress.RetryRequested -= retryHandler;
				}

				return;
			}

			await StartImageGenerationAsync(progress, args, cancellationToken, retryHandler).ConfigureAwait(false);
		}

		private static CancellationToken GetRetryToken(CancellationToken cancellationToken)
		{
			// If the caller's token is already cancelled, reusing it would cancel the retry at
			// once, so the retry uses CancellationToken.None.
			return cancellationToken.IsCancellationRequested ? CancellationToken.None : cancellationToken;
		}

		private static GenerateImageToolResult CreateFailureResult(GenerateImageToolProgress progress, GenerateImageArgs args, string message)
		{
			var result = ToolResultBase.Failure<GenerateImageToolResult>(message);
			result.GenerateImageArgs = args;
			result.Progress = progress;
			// Set only on status-check failures, not on the success result from ExecuteAsync.
			result.SendReturnValue = true;
			return result;
		}
	}
}
