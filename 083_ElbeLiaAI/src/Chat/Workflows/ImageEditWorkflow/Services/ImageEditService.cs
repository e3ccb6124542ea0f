using System.Linq;
using System.Diagnostics;
using ElbeLia.AI.Utils;
using ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Helpers;
using ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;
using Zaldaren.ThreeSixty.Model;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Services
{
    /// <summary>
    /// Calls the AI Connect image edit and reads the edited images from wherever the model put them.
    /// The model list comes from AI Connect once and is remembered for the session.
    /// </summary>
    internal sealed class ImageEditService : IImageEditService
    {
        /// <summary>
        /// Tries to download the edited image this many times.
        /// </summary>
        private const int DownloadAttempts = 3;

        /// <summary>
        /// Time to wait before trying the download again, longer with each attempt.
        /// </summary>
        private static readonly TimeSpan DownloadRetryDelay = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Object guarding the models and the work fetching them.
        /// </summary>
        private readonly object modelsLock = new object();

        /// <summary>
        /// AI Connect for the model list and the edit.
        /// </summary>
        private readonly IAiConnect aiConnect;
        /// <summary>
        /// Saves the image returned in any of its forms.
        /// </summary>
        private readonly AiConnectImagesHelper imagesHelper;
        /// <summary>
        /// Saves each request to disk when saving requests and results is turned on.
        /// </summary>
        private readonly IImageEditRequestSaving requestSaving;
        /// <summary>
        /// Writes what happens during the edit.
        /// </summary>
        private readonly ILogger logger;

        /// <summary>
        /// Models read once, then reused for the session.
        /// </summary>
        private AiConnectImageModel[]? models;
        /// <summary>
        /// The work fetching the models, awaited by anyone who asks while it is running.
        /// </summary>
        private Task<AiConnectImageModel[]>? fetching;

        /// <summary>
        /// Creates the image edit service.
        /// </summary>
        public ImageEditService(
            IAiConnect aiConnect,
            AiConnectImagesHelper imagesHelper,
            IImageEditRequestSaving requestSaving,
            ILogger logger)
        {
            this.aiConnect = aiConnect;
            this.imagesHelper = imagesHelper;
            this.requestSaving = requestSaving;
            this.logger = logger.ForContext<ImageEditService>();
        }

        /// <summary>
        /// Gives back the image edit models AI Connect returns, reading them the first time
        /// and reusing them after that.
        /// </summary>
        /// <param name="cancellationToken">
        /// Used to stop the read before it finishes.
        /// </param>
        /// <returns>
        /// A task that gives back the image edit models.
        /// </returns>
        public async Task<IReadOnlyList<AiConnectImageModel>> GetModelsAsync(CancellationToken cancellationToken)
        {
            // The cache is checked and a fetch is started under one lock, so callers arriving
            // together share a single fetch instead of each calling AI Connect.
            Task<AiConnectImageModel[]> fetching;
            lock (modelsLock)
            {
                if (models != null)
                {
                    return models;
                }
                // A completed fetch that is still here left the models unset, because it came back
                // empty or threw, so a new fetch is started rather than reusing its result.
                if (this.fetching == null || this.fetching.IsCompleted)
                {
                    this.fetching = FetchModelsAsync();
                }
                fetching = this.fetching;
            }

            // WaitAsync only stops this caller waiting; the shared fetch keeps running for the
            // others, which is why it is started without the caller's token.
            return await fetching.WaitAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Reads the image edit models from AI Connect and remembers the ones it gave back.
        /// </summary>
        /// <returns>
        /// A task that gives back the image edit models.
        /// </returns>
        private async Task<AiConnectImageModel[]> FetchModelsAsync()
        {
            // The fetch runs with no token because it is shared, so one caller cancelling must not
            // fail it for everyone awaiting it. A null answer is treated as an empty list.
            var allModels = (await this.aiConnect.GetImageModelsAsync(CancellationToken.None).ConfigureAwait(false))
                ?.Models ?? Array.Empty<AiConnectImageModel>();
            this.logger.Information("AI Connect image models: {@Models}",
                allModels.Select(model => new { Id = model.ModelId, Name = model.ModelDisplayName }).ToList());

            // remember only a list that is not empty, so an empty read is tried again next time
            if (allModels.Length > 0)
            {
                // Written under the same lock the readers take, so a reader never sees the fetch
                // marked done while the models are still unset.
                lock (modelsLock)
                {
                    this.models = allModels;
                }
            }

            return allModels;
        }

        /// <summary>
        /// Edits the canvas with the image edit model and gives back the edited image.
        /// </summary>
        /// <param name="request">
        /// The image edit to run, the base image, masks, and options.
        /// </param>
        /// <param name="model">
        /// The image edit model AI Connect reported for this generation.
        /// </param>
        /// <param name="prompt">
        /// The prompt written from the instructions, masks, and base image.
        /// </param>
        /// <param name="cancellationToken">
        /// Used to stop the edit before it finishes.
        /// </param>
        /// <returns>
        /// A task that gives back the edited image.
        /// </returns>
        public async Task<ImageEditWorkflowResult> EditAsync(
            ImageEditWorkflowRequest request,
            AiConnectImageModel model,
            ImageEditPrompt prompt,
            CancellationToken cancellationToken)
        {
            // word the change for the model that runs it
            prompt = prompt with
            {
                Instruction = ImageEditPromptRules.WordForModel(prompt.Instruction, model.ModelId)
            };

            // The resolution comes from the chosen image size and may be null, in which case the
            // model picks the size.
            var editRequest = CreateRequest(model.ModelId, request, prompt,
                imagesHelper.GetImageResolutionParameter(request.ImageSize));

            var stopwatch = Stopwatch.StartNew();

            // keep the request before the edit, so what was asked for stays even if it fails
            string? requestFolder = null;
            // The request folder stays null when saving is off or the save fails, and SaveResults
            // and the result are then given null.
            if (request.CanBeSaved && requestSaving.IsOn)
            {
                requestFolder = ImageEditRequestFiles.SaveRequest(editRequest, request, prompt, logger);
                if (requestFolder != null)
                {
                    logger.Information("Saved the image edit request in {ElapsedMs} ms", stopwatch.ElapsedMilliseconds);
                }
            }

            logger.Debug("Editing an image with {ModelId}, prompt expansion {PromptExpansion}, {MaskCount} masks, resolution {Resolution}, transparent {Transparent}, saved to {Folder}: {Prompt}",
                model.ModelId, editRequest.PromptExpansion, request.PromptRequest.Changes.Count,
                editRequest.ImageResolution, prompt.Transparent, requestFolder, editRequest.ImagePrompt);
            // The stopwatch restarts so the time logged below covers only the AI Connect call and
            // not the saving.
            stopwatch.Restart();
            var editResponse = await aiConnect.PostImageEditAsync(editRequest, cancellationToken).ConfigureAwait(false);
            logger.Information("{ModelId} answered the image edit for {Count} versions in {ElapsedMs} ms",
                model.ModelId, request.Count, stopwatch.ElapsedMilliseconds);

            var outputs = editResponse?.Outputs?.Where(output => !string.IsNullOrEmpty(output)).ToList()
                ?? new List<string>();
            // Empty addresses are dropped first, so a response made only of blanks fails here and
            // not during the download.
            if (outputs.Count == 0)
            {
                throw new InvalidOperationException("The image edit returned no image.");
            }
            // Fewer versions than asked for is only logged; the edit goes on with the ones that
            // came back.
            if (outputs.Count < request.Count)
            {
                logger.Warning("Asked for {Count} versions of the image edit, but {OutputCount} came back",
                    request.Count, outputs.Count);
            }

            stopwatch.Restart();
            // All outputs download at once, and an image that never arrives comes back as null, so
            // one missing image does not lose the others.
            var downloadedImages = await Task.WhenAll(
                    outputs.Select(downloadUrl => DownloadAsync(downloadUrl, cancellationToken)))
                .ConfigureAwait(false);
            // The check is repeated here because a download may have ended early on cancellation
            // without throwing, and a cancelled edit must not be reported as a partial result.
            cancellationToken.ThrowIfCancellationRequested();
            var allImages = downloadedImages.Where(imageBytes => imageBytes != null && imageBytes.Length > 0).ToList();
            logger.Information("Downloaded {ImageCount} of {OutputCount} edited images, {ImageBytes} bytes, in {ElapsedMs} ms",
                allImages.Count, outputs.Count, allImages.Sum(imageBytes => (long)imageBytes.Length), stopwatch.ElapsedMilliseconds);
            // The edit fails only when no image at all could be downloaded; if some arrive, the
            // rest are dropped and only logged above.
            if (allImages.Count == 0)
            {
                throw new InvalidOperationException("The edited image could not be downloaded.");
            }

            // keep every image the model made, so the request folder shows what came back
            ImageEditRequestFiles.SaveResults(requestFolder, allImages, logger);

            // The display name is shown when there is one, and the model id otherwise.
            return new ImageEditWorkflowResult(allImages, prompt, model.ModelDisplayName ?? model.ModelId, requestFolder);
        }

        /// <summary>
        /// Downloads the edited image, trying again when the image is not there yet, because
        /// the address frequently takes a moment to serve it.
        /// </summary>
        /// <param name="downloadUrl">
        /// Where the edited image can be downloaded.
        /// </param>
        /// <param name="cancellationToken">
        /// Used to stop the download before it finishes.
        /// </param>
        /// <returns>
        /// A task that gives back the image, or nothing when it is still not there.
        /// </returns>
        private async Task<byte[]?> DownloadAsync(string downloadUrl, CancellationToken cancellationToken)
        {
            byte[]? image = null;
            // The loop stops at the first image that has bytes, or after three attempts. An empty
            // array counts as not there yet, the same as null.
            for (int attempt = 1; attempt <= DownloadAttempts && (image == null || image.Length <= 0); attempt++)
            {
                if (attempt > 1)
                {
                    logger.Warning("Downloading the edited image failed, so it is tried again, attempt {Attempt} of {Attempts}",
                        attempt, DownloadAttempts);
                    // The wait grows with each attempt: 1 second before attempt 2 and 2 seconds
                    // before attempt 3, 3 seconds of waiting at most. Cancelling during the wait
                    // throws instead of returning null.
                    await Task.Delay(TimeSpan.FromTicks(DownloadRetryDelay.Ticks * (attempt - 1)), cancellationToken).ConfigureAwait(false);
                }

                (_, image) = await imagesHelper.DownloadImageAsync(downloadUrl, cancellationToken).ConfigureAwait(false);
            }

            // After the last attempt this can still be null or empty; EditAsync drops those rather
            // than failing the whole edit.
            return image;
        }

        /// <summary>
        /// Builds what AI Connect takes for an image edit.
        /// </summary>
        /// <param name="modelId">
        /// The image edit model to ask.
        /// </param>
        /// <param name="request">
        /// The image edit to run, the base image, masks, and options.
        /// </param>
        /// <param name="prompt">
        /// The prompt built from the instructions, masks, and base image.
        /// </param>
        /// <param name="resolution">
        /// The image size written for the model, or nothing when it sets it.
        /// </param>
        /// <returns>
        /// The request to send.
        /// </returns>
        private static AiConnectImageEditRequest CreateRequest(
            string modelId,
            ImageEditWorkflowRequest request,
            ImageEditPrompt prompt,
            string? resolution)
        {
            return new AiConnectImageEditRequest
            {
                ModelId = modelId,
                ImagePrompt = ImageEditPromptRules.AsParagraph(prompt.Instruction),
                BaseImages = request.ImageDataUris.ToArray(),
                // follow the ratio of the base image, so the edit keeps the shape it had
                ShouldAutoDetectImageRatio = true,
                ImageResolution = resolution,
                ProduceTransparentImage = prompt.Transparent,
                PromptExpansion = request.PromptExpansion,
                Count = request.Count > 1 ? request.Count : 0,
                Metadata = new AiConnectMetadata
                {
                    ResourceId = request.ResourceId
                }
            };
        }
    }
}
