using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.AI;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// The AI service calls, each a thin request to its AI Connect address through the signed-in
    /// client. Streamed answers are read as they arrive and handed to the caller's progress.
    /// </summary>
    internal sealed class AiConnectClient : IAiConnect
    {
        private const string StreamDataPrefix = "data:";
        private const string StreamDone = "[DONE]";

        private readonly IAuthenticatedClient client;
        private readonly IApiUris apiUris;
        private readonly IChatHelper chatHelper;
        private readonly ISerializer serializer = new RubyCaseJsonConvertSerializer();

        public AiConnectClient(IAuthenticatedClient client, IApiUris apiUris, IChatHelper chatHelper)
        {
            this.client = client;
            this.apiUris = apiUris;
            this.chatHelper = chatHelper;
        }

        private VersionedUri Audio => apiUris.AiConnectAudio;

        public Task<AiConnectImagesResponse> GetImagesAsync(string prompt, string size, string style, int imageCount, string resourceId, CancellationToken cancellationToken) =>
            GetImagesAsync(null, prompt, size, style, imageCount, resourceId, cancellationToken);

        public Task<AiConnectImagesResponse> GetImagesAsync(string modelId, string prompt, string size, string style, int imageCount, string resourceId, CancellationToken cancellationToken) =>
            PostAsync<AiConnectImagesResponse>(apiUris.AiConnectImages, new { modelId, prompt, size, style, n = imageCount, resourceId }, cancellationToken);

        public Task<AiConnectImagesResponse> PostImageEditAsync(AiConnectImageEditRequest request, CancellationToken cancellationToken) =>
            PostAsync<AiConnectImagesResponse>(apiUris.AiConnectImageEdit, request, cancellationToken);

        public Task<AiConnectImageStyle[]> GetImageStylesAsync(string version, CancellationToken cancellationToken) =>
            GetAsync<AiConnectImageStyle[]>(apiUris.AiConnectImageStyles, new Dictionary<string, string> { { "version", version } }, cancellationToken);

        [Obsolete("Keeping this around for backwards compatibility. Added 'version' argument.")]
        public Task<AiConnectImageStyle[]> GetImageStylesAsync(CancellationToken cancellationToken) =>
            GetAsync<AiConnectImageStyle[]>(apiUris.AiConnectImageStyles, null, cancellationToken);

        public Task<AiConnectImageModels> GetImageModelsAsync(CancellationToken cancellationToken) =>
            GetAsync<AiConnectImageModels>(apiUris.AiConnectImageModels, null, cancellationToken);

        public Task<AiConnect3DObjectResponse> Get3DObjectFromImageAsync(string[] images, CancellationToken cancellationToken) =>
            PostAsync<AiConnect3DObjectResponse>(apiUris.AiConnectImages.Append("3d-objects"), new { images }, cancellationToken);

        public Task<AiConnectImageCaption> PostImageCaptionAsync(string imageUrlOrEncoded, AiConnectImageCaptionMode mode, CancellationToken cancellationToken) =>
            PostAsync<AiConnectImageCaption>(apiUris.AiConnectImageCaption, new { image = imageUrlOrEncoded, mode = mode.GetApiString() }, cancellationToken);

        public Task<AiConnectImageStatus> GetImageStatusAsync(CancellationToken cancellationToken) =>
            GetAsync<AiConnectImageStatus>(apiUris.AiConnectImageStatus, null, cancellationToken);

        public Task<string> PostWriterPromptAsync(string content, AiConnectWriterData writerData, AiConnectPromptKeys promptKey, IProgress<string> responseProgress, CancellationToken cancellationToken) =>
            StreamTextAsync(apiUris.AiConnectWriter, new { content, writerData, promptKey = promptKey.GetApiString() }, responseProgress, cancellationToken);

        [Obsolete("Keeping this around temporarily for compatibility with Beta, it can be removed before shipping")]
        public Task<string> PostWriterPromptCustomAsync(string content, AiConnectWriterData writerData, string prompt, IProgress<string> responseProgress, CancellationToken cancellationToken) =>
            StreamTextAsync(apiUris.AiConnectWriter, new { content, writerData, prompt }, responseProgress, cancellationToken);

        public Task<string> PostWriterPromptCustomAsync(string content, AiConnectWriterData writerData, string prompt, int maxWordsPerParagraph, int maxWords, IProgress<string> responseProgress, CancellationToken cancellationToken) =>
            StreamTextAsync(apiUris.AiConnectWriter, new { content, writerData, prompt, maxWordsPerParagraph, maxWords }, responseProgress, cancellationToken);

        public Task<string> PostWriterChangeToneAsync(string content, AiConnectWriterData writerData, AiConnectToneKeys toneKey, IProgress<string> responseProgress, CancellationToken cancellationToken) =>
            StreamTextAsync(apiUris.AiConnectWriter, new { content, writerData, toneKey = toneKey.GetApiString() }, responseProgress, cancellationToken);

        [Obsolete("Removed in U94, keeping around for backwards compatibility")]
        public Task PostWriterFinishAsync(AiConnectWriterData writerData, AiConnectWriterFinishKeys finishKey, CancellationToken cancellationToken) =>
            PostAsync<JToken>(apiUris.AiConnectWriter.Append("finish"), new { writerData, finishKey = finishKey.GetApiString() }, cancellationToken);

        public Task PostWriterSessionAsync(AiConnectWriterData writerData, AiConnectWriterSessionKeys sessionKey, CancellationToken cancellationToken) =>
            PostAsync<JToken>(apiUris.AiConnectWriter.Append("session"), new { writerData, sessionKey = sessionKey.GetApiString() }, cancellationToken);

        public Task<AiTtsModel[]> GetAiTtsModelsAsync(CancellationToken cancellationToken) =>
            GetAsync<AiTtsModel[]>(Audio.Append("models"), null, cancellationToken);

        public Task<AiConnectVoices> GetVoicesAsync(CancellationToken cancellationToken) =>
            GetAsync<AiConnectVoices>(Audio.Append("voices"), null, cancellationToken);

        public Task<AiConnectVoices> GetFavoriteVoicesAsync(CancellationToken cancellationToken) =>
            GetAsync<AiConnectVoices>(Audio.Append("voices", "favorites"), null, cancellationToken);

        public Task<AiConnectVoices> GetZaldarenVoicesAsync(CancellationToken cancellationToken) =>
            GetAsync<AiConnectVoices>(Audio.Append("voices", "zaldaren"), null, cancellationToken);

        public Task<AiConnectVoice[]> GetLegacyVoicesAsync(CancellationToken cancellationToken) =>
            GetAsync<AiConnectVoice[]>(Audio.Append("voices", "legacy"), null, cancellationToken);

        public Task<AiConnectVoice> GetVoiceAsync(string voiceId, CancellationToken cancellationToken) =>
            GetAsync<AiConnectVoice>(Audio.Append("voices", voiceId), null, cancellationToken);

        public Task<AiConnectVoice> GetOrAddLibraryVoiceAsync(string libraryVoiceId, string publicUserId, string name, CancellationToken cancellationToken) =>
            PostAsync<AiConnectVoice>(Audio.Append("voices", "library", libraryVoiceId), new { publicUserId, name }, cancellationToken);

        public async Task<string> AddToFavoritesAsync(string voiceId, string publicUserId, string newName, string description, IReadOnlyDictionary<string, string> labels, string resourceId, CancellationToken cancellationToken) =>
            (string)(await PostAsync<JToken>(Audio.Append("voices", "favorites"), new { voiceId, publicUserId, newName, description, labels, resourceId }, cancellationToken).ConfigureAwait(false))?["voice_id"];

        public Task RemoveFromFavoritesAsync(string voiceId, string resourceId, CancellationToken cancellationToken) =>
            DeleteAsync(Audio.Append("voices", "favorites", voiceId), resourceId, cancellationToken);

        /// <summary>
        /// The generated sound comes back as audio; it is saved to a temporary file whose path is
        /// returned.
        /// </summary>
        public async Task<string> PostSoundEffectAsync(string prompt, double? duration, double promptInfluence, string resourceId, CancellationToken cancellationToken)
        {
            using var response = await client.DownloadAsync(Audio.Append("sound-effects"), HttpMethod.Post, new { prompt, duration, promptInfluence, resourceId }, serializer, cancellationToken).ConfigureAwait(false);
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mp3");
            File.WriteAllBytes(path, await response.Response.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
            return path;
        }

        public Task<AiConnectTextToSpeechResponse> PostTextToSpeechAsync(string text, string voiceId, string modelId, double stability, double speed, double similarity, double style, bool speakerBoost, string resourceId, CancellationToken cancellationToken) =>
            PostAsync<AiConnectTextToSpeechResponse>(Audio.Append("text-to-speech"), new { text, voiceId, modelId, stability, speed, similarity, style, speakerBoost, resourceId }, cancellationToken);

        [Obsolete("Keeping this around for backwards compatibility. Added 'speed' argument.")]
        public Task<AiConnectTextToSpeechResponse> PostTextToSpeechAsync(string text, string voiceId, string modelId, double stability, double similarity, double style, bool speakerBoost, string resourceId, CancellationToken cancellationToken) =>
            PostAsync<AiConnectTextToSpeechResponse>(Audio.Append("text-to-speech"), new { text, voiceId, modelId, stability, similarity, style, speakerBoost, resourceId }, cancellationToken);

        [Obsolete("Keeping this around for backwards compatibility. Added 'modelId' argument.")]
        public Task<AiConnectTextToSpeechResponse> PostTextToSpeechAsync(string text, string voiceId, double stability, double similarity, double style, bool speakerBoost, string resourceId, CancellationToken cancellationToken) =>
            PostAsync<AiConnectTextToSpeechResponse>(Audio.Append("text-to-speech"), new { text, voiceId, stability, similarity, style, speakerBoost, resourceId }, cancellationToken);

        public Task<AiConnectVoiceLibraryResponse> GetSharedVoicesAsync(SharedVoicesParameters parameters, CancellationToken cancellationToken) =>
            GetAsync<AiConnectVoiceLibraryResponse>(Audio.Append("shared-voices"), CommonUtils.ToUrlParams(parameters), cancellationToken);

        public Task<AiConnectVoiceAccentsResponse> GetVoiceAccentsAsync(CancellationToken cancellationToken) =>
            GetAsync<AiConnectVoiceAccentsResponse>(Audio.Append("voice-accents"), null, cancellationToken);

        public async Task<string> PostSharedVoiceAsync(string publicUserId, string voiceId, string newName, string description, IDictionary<string, string> labels, string resourceId, CancellationToken cancellationToken) =>
            (string)(await PostAsync<JToken>(Audio.Append("shared-voices"), new { publicUserId, voiceId, newName, description, labels, resourceId }, cancellationToken).ConfigureAwait(false))?["voice_id"];

        public Task DeleteVoiceAsync(string voiceId, string resourceId, CancellationToken cancellationToken) =>
            DeleteAsync(Audio.Append("voices", voiceId), resourceId, cancellationToken);

        public Task<AiConnectTranscriptionJob> PostTranscriptionAsync(AiConnectTranscriptionSubtitleFormat[] subtitleFormats, int outputStartIndex, CancellationToken cancellationToken) =>
            PostAsync<AiConnectTranscriptionJob>(apiUris.AiConnectTranscriptions, new { subtitleFormats = subtitleFormats.Select(format => format.GetApiString()).ToArray(), outputStartIndex }, cancellationToken);

        public Task<AiConnectTranscriptionJob> GetTranscriptionAsync(string jobId, CancellationToken cancellationToken) =>
            GetAsync<AiConnectTranscriptionJob>(apiUris.AiConnectTranscriptions.Append(jobId), null, cancellationToken);

        public Task DeleteTranscriptionAsync(string jobId, CancellationToken cancellationToken) =>
            DeleteAsync(apiUris.AiConnectTranscriptions.Append(jobId), null, cancellationToken);

        /// <summary>
        /// Each streamed chunk is reported as it arrives; the chunks are then joined into one
        /// completion holding the whole text, the last finish reason and usage, and the raw stream.
        /// </summary>
        public async Task<ChatCompletion> CompleteChatStreamingAsync(IList<ChatMessage> messages, ChatCompletionOptions options, IProgress<ChatCompletionChunk> responseProgress, CancellationToken cancellationToken)
        {
            var body = chatHelper.GetChatBody(messages, options);
            var chunks = new List<ChatCompletionChunk>();
            var raw = await StreamEventsAsync(ChatCompletions, new ObjectContentJson(body), data =>
            {
                var chunk = JsonConvert.DeserializeObject<ChatCompletionChunk>(data, SnakeCase);
                chunks.Add(chunk);
                responseProgress?.Report(chunk);
            }, cancellationToken).ConfigureAwait(false);

            var last = chunks.LastOrDefault(chunk => chunk.Choices?.Length > 0);
            return new ChatCompletion
            {
                Id = chunks.FirstOrDefault()?.Id,
                Created = chunks.FirstOrDefault()?.Created ?? 0,
                Model = chunks.FirstOrDefault()?.Model,
                Usage = chunks.LastOrDefault(chunk => chunk.Usage != null)?.Usage,
                Choices = new[]
                {
                    new ChatChoice
                    {
                        Message = new ChatCompletionMessage
                        {
                            Content = string.Concat(chunks.Select(chunk => chunk.Content)),
                            Role = ChatMessageRole.Assistant,
                            ToolCalls = chunks.SelectMany(chunk => chunk.ToolCalls ?? Array.Empty<ChatToolCall>()).ToArray(),
                        },
                        FinishReason = last?.FinishReason ?? default,
                    }
                },
                RawRequest = body,
                RawStream = raw,
            };
        }

        public async Task<ChatCompletion> CompleteChatAsync(IList<ChatMessage> messages, ChatCompletionOptions options, CancellationToken cancellationToken)
        {
            var body = chatHelper.GetChatBody(messages, options);
            var response = await client.PostAsync<JToken>(ChatCompletions, Json(body), cancellationToken).ConfigureAwait(false);
            var completion = JsonConvert.DeserializeObject<ChatCompletion>(response.RawJson, SnakeCase);
            completion.RawRequest = body;
            completion.RawResponse = response.RawJson;
            return completion;
        }

        public Task<AiModelsResponse> GetAiModels(CancellationToken cancellationToken) =>
            GetAsync<AiModelsResponse>(apiUris.AiConnectOpenAi.Append("models"), null, cancellationToken);

        public Task<AiConnectSummaryResponse> GetSummaryAsync(AiConnectSummaryData summaryData, CancellationToken cancellationToken) =>
            PostAsync<AiConnectSummaryResponse>(apiUris.AiConnectSummary, summaryData, cancellationToken);

        public Task<AiConnectQuestionsResponse> GetQuestionsAsync(AiConnectQuestionsData questionsData, CancellationToken cancellationToken) =>
            PostAsync<AiConnectQuestionsResponse>(apiUris.AiConnectQuestions, questionsData, cancellationToken);

        /// <summary>
        /// The workflow streams its chunks; each is reported and the last one is returned.
        /// </summary>
        public async Task<AiConnectBlockGenerationWorkflowResponseChunk> BlockGenerationWorkflowAsync(AiConnectBlockGenerationWorkflowData blockGenerationData, IProgress<AiConnectBlockGenerationWorkflowResponseChunk> responseProgress, CancellationToken cancellationToken)
        {
            AiConnectBlockGenerationWorkflowResponseChunk last = null;
            await StreamEventsAsync(apiUris.AiConnectBlockGenerationWorkflow, blockGenerationData, data =>
            {
                last = JsonConvert.DeserializeObject<AiConnectBlockGenerationWorkflowResponseChunk>(data, SnakeCase);
                responseProgress?.Report(last);
            }, cancellationToken).ConfigureAwait(false);
            return last;
        }

        public Task<AiConnectFeedbackResponse> PostFeedbackAsync(AiConnectFeedback feedback, CancellationToken cancellationToken) =>
            PostAsync<AiConnectFeedbackResponse>(apiUris.AiConnectFeedback, feedback, cancellationToken);

        public Task<AiLearnerCourseApiKey> MintLearnerCourseApiKeyAsync(string courseId, string applicationVersion, CancellationToken cancellationToken) =>
            PostAsync<AiLearnerCourseApiKey>(apiUris.AiConnectLearnerCourses.Append(courseId, "api-keys"), new { applicationVersion }, cancellationToken);

        public Task<AiConnectAvatarVideoResponse> PostAvatarVideoMetronomeAsync(string audioBase64, string audioKey, string imageUrl, AiConnectMetadata metadata, bool skipProcess, CancellationToken cancellationToken) =>
            PostAsync<AiConnectAvatarVideoResponse>(apiUris.AiConnectAvatarVideosMetronome, new { audioBase64, audioKey, imageUrl, metadata, skipProcess }, cancellationToken);

        public Task<AiConnectFeedbackResponse> PostAvatarFeedbackAsync(AiConnectAvatarFeedback feedback, CancellationToken cancellationToken) =>
            PostAsync<AiConnectFeedbackResponse>(apiUris.AiConnectFeedback, feedback, cancellationToken);

        public Task<AiConnectAvatarVideoResponse> GetAvatarVideoAsync(string id, CancellationToken cancellationToken) =>
            GetAsync<AiConnectAvatarVideoResponse>(apiUris.AiConnectAvatarVideos.Append(id), null, cancellationToken);

        private static readonly JsonSerializerSettings SnakeCase = new JsonSerializerSettings
        {
            ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver { NamingStrategy = new Newtonsoft.Json.Serialization.SnakeCaseNamingStrategy() }
        };

        private Uri ChatCompletions => apiUris.AiConnectOpenAi.Append("chat", "completions");

        private async Task<T> GetAsync<T>(Uri uri, IDictionary<string, string> parameters, CancellationToken cancellationToken) =>
            (await client.GetAsync<T>(uri, serializer, parameters ?? new Dictionary<string, string>(), cancellationToken).ConfigureAwait(false)).Value;

        private async Task<T> PostAsync<T>(Uri uri, object body, CancellationToken cancellationToken) =>
            (await client.PostAsync<T>(uri, body, serializer, cancellationToken).ConfigureAwait(false)).Value;

        private Task DeleteAsync(Uri uri, string resourceId, CancellationToken cancellationToken) =>
            client.DeleteAsync<JToken>(uri, resourceId == null ? null : new { resourceId }, serializer, cancellationToken);

        /// <summary>
        /// Reads the answer in blocks as they arrive, reports each block and returns the whole text.
        /// </summary>
        private async Task<string> StreamTextAsync(Uri uri, object body, IProgress<string> responseProgress, CancellationToken cancellationToken)
        {
            using var response = await client.DownloadAsync(uri, HttpMethod.Post, body, serializer, cancellationToken).ConfigureAwait(false);
            using var reader = new StreamReader(await response.Response.Content.ReadAsStreamAsync().ConfigureAwait(false), Encoding.UTF8);
            var text = new StringBuilder();
            var buffer = new char[1024];
            int read;
            while ((read = await reader.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var block = new string(buffer, 0, read);
                text.Append(block);
                responseProgress?.Report(block);
            }

            return text.ToString();
        }

        /// <summary>
        /// Reads a server-sent event stream, handing each data payload on until the done marker,
        /// and returns the raw stream.
        /// </summary>
        private async Task<string> StreamEventsAsync(Uri uri, object body, Action<string> onData, CancellationToken cancellationToken)
        {
            using var response = await client.DownloadAsync(uri, HttpMethod.Post, body, body is ObjectContentJson ? new DummySerializer() : serializer, cancellationToken).ConfigureAwait(false);
            using var reader = new StreamReader(await response.Response.Content.ReadAsStreamAsync().ConfigureAwait(false), Encoding.UTF8);
            var raw = new StringBuilder();
            string line;
            while ((line = await reader.ReadLineAsync().ConfigureAwait(false)) != null)
            {
                cancellationToken.ThrowIfCancellationRequested();
                raw.AppendLine(line);
                if (!line.StartsWith(StreamDataPrefix, StringComparison.Ordinal))
                {
                    continue;
                }

                var data = line.Substring(StreamDataPrefix.Length).Trim();
                if (data == StreamDone)
                {
                    break;
                }

                onData(data);
            }

            return raw.ToString();
        }

        private static StringContent Json(string body) => new StringContent(body, Encoding.UTF8, "application/json");
    }
}
