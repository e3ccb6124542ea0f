using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zaldaren.IO;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// Translates through the course translation service: the content file is uploaded, a request
    /// is made for the target languages and polled until it settles, and each translated file is
    /// downloaded. Media requests are made per source file and polled the same way.
    /// </summary>
    internal sealed class Translator : ITranslator
    {
        private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(2);

        private readonly IAuthenticatedClient client;
        private readonly IApiUris apiUris;
        private readonly ISerializer serializer = new DummySerializer();

        public Translator(IAuthenticatedClient client, IApiUris apiUris)
        {
            this.client = client;
            this.apiUris = apiUris;
        }

        public async Task<MediaVideoSupportedLanguages> GetVideoLanguagePairsAsync(CancellationToken cancellationToken = default) =>
            JsonConvert.DeserializeObject<MediaVideoSupportedLanguages>(await GetRawAsync(apiUris.MediaTranslationLanguagePairs, cancellationToken).ConfigureAwait(false));

        public async Task<Result<List<BulkTranslationResult>, TranslationRequestError>> TryTranslateDocumentInBulkAsync(BulkTranslationParameters parameters, CancellationToken cancellationToken)
        {
            string contentFileId;
            TranslationRequest request;
            try
            {
                var upload = await client.PostAsync<JToken>(apiUris.TranslateContentFile, new ByteArrayContent(File.ReadAllBytes(parameters.InputFileName)), cancellationToken).ConfigureAwait(false);
                contentFileId = (string)JObject.Parse(upload.RawJson)["contentFileId"];

                var body = JsonConvert.SerializeObject(new
                {
                    contentFileId,
                    sourceLanguageCode = parameters.SourceLanguageCode,
                    glossaryGroupId = parameters.GlossaryGroupId,
                    languageMapVersion = parameters.LanguageMapVersion,
                    targetLanguages = parameters.TargetLanguages,
                    translationContext = parameters.TranslationContext,
                });
                request = JsonConvert.DeserializeObject<TranslationRequest>((await client.PostAsync<JToken>(apiUris.TranslationRequest, Json(body), cancellationToken).ConfigureAwait(false)).RawJson);
            }
            catch (HttpClientException ex) when (ex.IsRateLimited)
            {
                return TranslationRequestError.LimitExceeded;
            }

            while (!request.IsSettled)
            {
                await Task.Delay(PollInterval, cancellationToken).ConfigureAwait(false);
                request = JsonConvert.DeserializeObject<TranslationRequest>(await GetRawAsync(apiUris.TranslationRequest.Append(request.TranslationRequestId), cancellationToken).ConfigureAwait(false));
            }

            var results = new List<BulkTranslationResult>();
            foreach (var progress in request.TranslationProgresses ?? new List<TranslationProgress>())
            {
                var languageCode = progress.TargetLanguage?.LanguageTag;
                string outputPath = null;
                if (progress.Status == "complete" && progress.TranslatedContent?.ContentId != null)
                {
                    outputPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(parameters.InputFileName));
                    using var download = await client.DownloadAsync(apiUris.TranslateContentFile.Append(progress.TranslatedContent.ContentId), cancellationToken).ConfigureAwait(false);
                    File.WriteAllBytes(outputPath, await download.Response.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
                }

                results.Add(new BulkTranslationResult(outputPath != null, languageCode, outputPath, progress.TranslationMemoryReport?.Id)
                {
                    TranslationRequestId = request.TranslationRequestId,
                    ProgressStatus = progress.Status,
                    Expired = request.Expired,
                    GlossaryId = progress.GlossaryId,
                });
            }

            return results;
        }

        public async Task<List<MediaTranslationResult>> TranslateMediaInBulkAsync(BulkMediaTranslationParameters parameters, ThreadedWaitDialogProgressData progressData, IProgress<ThreadedWaitDialogProgressData> progress, CancellationToken cancellationToken)
        {
            var requests = new List<(string, BulkMediaTranslationSource)>();
            foreach (var source in parameters.SourceFiles ?? new List<BulkMediaTranslationSource>())
            {
                // The media is uploaded as a content file first, as a document is.
                if (source.ContentId == null && File.Exists(source.SourceFile))
                {
                    var upload = await client.PostAsync<JToken>(apiUris.TranslateContentFile, new ByteArrayContent(File.ReadAllBytes(source.SourceFile)), cancellationToken).ConfigureAwait(false);
                    source.ContentId = (string)JObject.Parse(upload.RawJson)["contentFileId"];
                }

                var body = JsonConvert.SerializeObject(new
                {
                    sourceLanguageTag = parameters.SourceLanguageCode,
                    glossaryGroupId = parameters.GlossaryGroupId,
                    languageMapVersion = parameters.LanguageMapVersion,
                    mediaType = source.MediaType ?? parameters.MediaType,
                    contentFormat = parameters.ContentFormat,
                    sourceContentId = source.ContentId,
                    displayName = source.DisplayName,
                    targets = source.TargetLanguages ?? parameters.TargetLanguages,
                    translationContext = parameters.TranslationContext,
                });
                requests.Add((await PostMediaAsync(apiUris.MediaTranslationRequest, body, cancellationToken).ConfigureAwait(false), source));
            }

            return await WaitForMediaAsync(requests, progressData, progress, cancellationToken).ConfigureAwait(false);
        }

        public async Task<List<MediaTranslationResult>> RetranslateMediaInBulkAsync(BulkMediaRetranslationParameters parameters, ThreadedWaitDialogProgressData progressData, IProgress<ThreadedWaitDialogProgressData> progress, CancellationToken cancellationToken)
        {
            var body = JsonConvert.SerializeObject(new
            {
                sourceLanguageTag = parameters.SourceLanguageCode,
                sourceContentId = parameters.SourceFile?.ContentId,
                target = parameters.TargetLanguage,
                transcript = parameters.Transcript,
            });
            var requestId = await PostMediaAsync(apiUris.MediaTranslationRequest.Append(parameters.TranslationRequestId, "retranslate"), body, cancellationToken).ConfigureAwait(false);

            return await WaitForMediaAsync(new List<(string, BulkMediaTranslationSource)> { (requestId, parameters.SourceFile) }, progressData, progress, cancellationToken).ConfigureAwait(false);
        }

        private async Task<string> PostMediaAsync(Uri uri, string body, CancellationToken cancellationToken)
        {
            var response = await client.PostAsync<JToken>(uri, Json(body), cancellationToken).ConfigureAwait(false);
            return (string)JObject.Parse(response.RawJson).SelectToken("mediaTranslationRequest.id");
        }

        /// <summary>
        /// Polls each request until it is complete or errored, stepping the progress once per
        /// finished request; each finished request gives the result for its source file.
        /// </summary>
        private async Task<List<MediaTranslationResult>> WaitForMediaAsync(List<(string RequestId, BulkMediaTranslationSource Source)> requests, ThreadedWaitDialogProgressData progressData, IProgress<ThreadedWaitDialogProgressData> progress, CancellationToken cancellationToken)
        {
            var results = new List<MediaTranslationResult>();
            foreach (var (requestId, source) in requests)
            {
                while (true)
                {
                    var raw = await GetRawAsync(apiUris.MediaTranslationRequest.Append(requestId), cancellationToken).ConfigureAwait(false);
                    var request = JsonConvert.DeserializeObject<MediaTranslationRequest>(raw);
                    if (FinishedTranslationLanguages.IsMediaRequestDone(request))
                    {
                        results.Add(await ToMediaResultAsync(request, source?.SourceFile, cancellationToken).ConfigureAwait(false));
                        break;
                    }

                    await Task.Delay(PollInterval, cancellationToken).ConfigureAwait(false);
                }

                progressData?.Step();
                progress?.Report(progressData);
            }

            return results;
        }

        /// <summary>
        /// Downloads each completed target's media beside the other temporary files and pairs it
        /// with its transcript. The request carries no not-translatable mark that this version
        /// reads, so the media and its targets count as translatable.
        /// </summary>
        private async Task<MediaTranslationResult> ToMediaResultAsync(MediaTranslationRequest request, string sourceFile, CancellationToken cancellationToken)
        {
            var targets = new List<MediaTranslationTranscriptResult>();
            foreach (var target in request.MediaTranslationTargets ?? new List<MediaTranslationTarget>())
            {
                string outputPath = null;
                if (target.Status == "complete" && target.TranslatedContentId != null)
                {
                    outputPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(sourceFile));
                    using var download = await client.DownloadAsync(apiUris.TranslateContentFile.Append(target.TranslatedContentId), cancellationToken).ConfigureAwait(false);
                    File.WriteAllBytes(outputPath, await download.Response.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
                }

                targets.Add(new MediaTranslationTranscriptResult(outputPath != null, sourceFile, target.TargetLanguageTag, outputPath, request.Id,
                    target.TargetTranscript?.Segments, target.Status, target.ErrorCode) { IsTranslatable = true });
            }

            return new MediaTranslationResult(sourceFile, true, request.SourceTranscript?.Segments, targets);
        }

        private async Task<string> GetRawAsync(Uri uri, CancellationToken cancellationToken) =>
            (await client.GetAsync<string>(uri, serializer, cancellationToken).ConfigureAwait(false)).RawJson;

        private static StringContent Json(string body) => new StringContent(body, System.Text.Encoding.UTF8, "application/json");
    }
}
