/*
 * Asynchronous client contract for AI service calls covering image generation and editing,
 * captions, 3D objects, writer prompts, voices and speech, sound effects, transcription jobs, chat
 * completion, summaries, questions, feedback and avatar videos. Every member returns a Task and
 * takes a CancellationToken as its last argument, so callers can abort a pending request. Several
 * calls also take an IProgress, through which values can be reported before the task completes.
 * Older overloads remain beside the newer ones and are marked obsolete, so an implementation must
 * still provide them.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model.AI;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IAiConnect
    {
        /// <summary>
        /// Prompt, size and style are plain strings and imageCount is the number of images asked
        /// for; the overload below is the same call with a leading modelId string.
        /// </summary>
        Task<AiConnectImagesResponse> GetImagesAsync(string prompt, string size, string style, int imageCount, string resourceId, CancellationToken cancellationToken);
        Task<AiConnectImagesResponse> GetImagesAsync(string modelId, string prompt, string size, string style, int imageCount, string resourceId, CancellationToken cancellationToken);
        /// <summary>
        /// Edits take a single request object rather than loose arguments, yet yield the same
        /// response type as generation.
        /// </summary>
        Task<AiConnectImagesResponse> PostImageEditAsync(AiConnectImageEditRequest request, CancellationToken cancellationToken);
        /// <summary>
        /// Styles are fetched for a given version string; the overload without it is marked
        /// obsolete, so using it draws a compile warning.
        /// </summary>
        Task<AiConnectImageStyle[]> GetImageStylesAsync(string version, CancellationToken cancellationToken);

        [System.Obsolete("Keeping this around for backwards compatibility. Added 'version' argument.")]
        Task<AiConnectImageStyle[]> GetImageStylesAsync(CancellationToken cancellationToken);

        Task<AiConnectImageModels> GetImageModelsAsync(CancellationToken cancellationToken);

        /// <summary>
        /// One string carries the image, either as a URL or in encoded form, and mode is an
        /// AiConnectImageCaptionMode value.
        /// </summary>
        Task<AiConnectImageCaption> PostImageCaptionAsync(string imageUrlOrEncoded, AiConnectImageCaptionMode mode, CancellationToken cancellationToken);

        Task<AiConnectImageStatus> GetImageStatusAsync(CancellationToken cancellationToken);

        /// <summary>
        /// A 3D object made from the encoded images (Base64); the outputs are the addresses of the
        /// made models.
        /// </summary>
        Task<AiConnect3DObjectResponse> Get3DObjectFromImageAsync(string[] images, CancellationToken cancellationToken);

        /// <summary>
        /// Writer calls take an IProgress&lt;string&gt; for text reported while the call runs, and
        /// the task itself yields a string; here the instruction is picked by an
        /// AiConnectPromptKeys value.
        /// </summary>
        Task<string> PostWriterPromptAsync(string content, AiConnectWriterData writerData, AiConnectPromptKeys promptKey,
            IProgress<string> responseProgress, CancellationToken cancellationToken);

        /// <summary>
        /// Marked obsolete; the overload below takes the same arguments plus maxWordsPerParagraph
        /// and maxWords.
        /// </summary>
        [System.Obsolete("Keeping this around temporarily for compatibility with Beta, it can be removed before shipping")]
        Task<string> PostWriterPromptCustomAsync(string content, AiConnectWriterData writerData, string prompt,
            IProgress<string> responseProgress, CancellationToken cancellationToken);

        Task<string> PostWriterPromptCustomAsync(string content, AiConnectWriterData writerData, string prompt,
            int maxWordsPerParagraph, int maxWords, IProgress<string> responseProgress, CancellationToken cancellationToken);

        /// <summary>
        /// Same shape as the prompt call, but the instruction is an AiConnectToneKeys value.
        /// </summary>
        Task<string> PostWriterChangeToneAsync(string content, AiConnectWriterData writerData, AiConnectToneKeys toneKey,
            IProgress<string> responseProgress, CancellationToken cancellationToken);

        /// <summary>
        /// Marked obsolete; PostWriterSessionAsync below has the same shape with a session key in
        /// place of the finish key.
        /// </summary>
        [System.Obsolete("Removed in U94, keeping around for backwards compatibility")]
        Task PostWriterFinishAsync(AiConnectWriterData writerData, AiConnectWriterFinishKeys finishKey,
            CancellationToken cancellationToken);

        Task PostWriterSessionAsync(AiConnectWriterData writerData, AiConnectWriterSessionKeys sessionKey,
            CancellationToken cancellationToken);

        Task<Zaldaren.ThreeSixty.Model.AI.AiTtsModel[]> GetAiTtsModelsAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Voice lists are spread over four calls; only the legacy one yields a plain array instead
        /// of an AiConnectVoices result.
        /// </summary>
        Task<AiConnectVoices> GetVoicesAsync(CancellationToken cancellationToken);

        Task<AiConnectVoices> GetFavoriteVoicesAsync(CancellationToken cancellationToken);

        Task<AiConnectVoices> GetZaldarenVoicesAsync(CancellationToken cancellationToken);

        Task<AiConnectVoice[]> GetLegacyVoicesAsync(CancellationToken cancellationToken);

        Task<AiConnectVoice> GetVoiceAsync(string voiceId, CancellationToken cancellationToken);

        /// <summary>
        /// Takes the library voice id, a public user id and a name, and yields a single
        /// AiConnectVoice.
        /// </summary>
        Task<AiConnectVoice> GetOrAddLibraryVoiceAsync(string libraryVoiceId, string publicUserId, string name, CancellationToken cancellationToken);

        /// <summary>
        /// Yields a string; labels are read-only here, while PostSharedVoiceAsync takes a mutable
        /// IDictionary.
        /// </summary>
        Task<string> AddToFavoritesAsync(
            string voiceId, string publicUserId, string newName, string description,
            System.Collections.Generic.IReadOnlyDictionary<string, string> labels,
            string resourceId, CancellationToken cancellationToken);

        Task RemoveFromFavoritesAsync(string voiceId, string resourceId, CancellationToken cancellationToken);

        /// <summary>
        /// duration is nullable and may be passed as null, while promptInfluence must always be
        /// given; the task yields a string.
        /// </summary>
        Task<string> PostSoundEffectAsync(string prompt, double? duration, double promptInfluence, string resourceId, CancellationToken cancellationToken);

        /// <summary>
        /// Current text-to-speech overload; of the two obsolete ones below, the first lacks speed
        /// and the second also lacks modelId.
        /// </summary>
        Task<AiConnectTextToSpeechResponse> PostTextToSpeechAsync(string text, string voiceId, string modelId, double stability, double speed, double similarity, double style, bool speakerBoost, string resourceId, CancellationToken cancellationToken);

        [System.Obsolete("Keeping this around for backwards compatibility. Added 'speed' argument.")]
        Task<AiConnectTextToSpeechResponse> PostTextToSpeechAsync(string text, string voiceId, string modelId, double stability, double similarity, double style, bool speakerBoost, string resourceId, CancellationToken cancellationToken);

        [System.Obsolete("Keeping this around for backwards compatibility. Added 'modelId' argument.")]
        Task<AiConnectTextToSpeechResponse> PostTextToSpeechAsync(string text, string voiceId, double stability, double similarity, double style, bool speakerBoost, string resourceId, CancellationToken cancellationToken);

        Task<AiConnectVoiceLibraryResponse> GetSharedVoicesAsync(SharedVoicesParameters parameters, CancellationToken cancellationToken);

        Task<AiConnectVoiceAccentsResponse> GetVoiceAccentsAsync(CancellationToken cancellationToken);

        Task<string> PostSharedVoiceAsync(string publicUserId, string voiceId, string newName, string description,
            System.Collections.Generic.IDictionary<string, string> labels, string resourceId, CancellationToken cancellationToken);

        Task DeleteVoiceAsync(string voiceId, string resourceId, CancellationToken cancellationToken);

        /// <summary>
        /// Posting yields an AiConnectTranscriptionJob; Get and Delete below then take a jobId
        /// string.
        /// </summary>
        Task<AiConnectTranscriptionJob> PostTranscriptionAsync(AiConnectTranscriptionSubtitleFormat[] subtitleFormats,
            int outputStartIndex, CancellationToken cancellationToken);

        Task<AiConnectTranscriptionJob> GetTranscriptionAsync(string jobId, CancellationToken cancellationToken);

        Task DeleteTranscriptionAsync(string jobId, CancellationToken cancellationToken);
        
        /// <summary>
        /// Reports ChatCompletionChunk values through responseProgress and still yields a whole
        /// ChatCompletion; CompleteChatAsync below takes the same messages and options without
        /// progress.
        /// </summary>
        Task<ChatCompletion> CompleteChatStreamingAsync(System.Collections.Generic.IList<ChatMessage> messages, ChatCompletionOptions options, IProgress<ChatCompletionChunk> responseProgress, CancellationToken cancellationToken);

        Task<ChatCompletion> CompleteChatAsync(System.Collections.Generic.IList<ChatMessage> messages, ChatCompletionOptions options, CancellationToken cancellationToken);

        /// <summary>
        /// The only member without the Async suffix, though it still returns a Task.
        /// </summary>
        Task<AiModelsResponse> GetAiModels(CancellationToken cancellationToken);
        
        Task<AiConnectSummaryResponse> GetSummaryAsync(AiConnectSummaryData summaryData, CancellationToken cancellationToken);
        
        Task<AiConnectQuestionsResponse> GetQuestionsAsync(AiConnectQuestionsData questionsData, CancellationToken cancellationToken);

        /// <summary>
        /// Progress and result share one chunk type, so the returned value is a single chunk rather
        /// than a separate aggregate type.
        /// </summary>
        Task<AiConnectBlockGenerationWorkflowResponseChunk> BlockGenerationWorkflowAsync(AiConnectBlockGenerationWorkflowData blockGenerationData, IProgress<AiConnectBlockGenerationWorkflowResponseChunk> responseProgress, CancellationToken cancellationToken);
        
        Task<AiConnectFeedbackResponse> PostFeedbackAsync(AiConnectFeedback feedback, CancellationToken cancellationToken);

        /// <summary>
        /// Takes a course id and an application version string, and yields an
        /// AiLearnerCourseApiKey.
        /// </summary>
        Task<AiLearnerCourseApiKey> MintLearnerCourseApiKeyAsync(string courseId, string applicationVersion, CancellationToken cancellationToken);

        /// <summary>
        /// Audio goes in as a Base64 string together with an audioKey and an image URL;
        /// GetAvatarVideoAsync below reads the same response type by id.
        /// </summary>
        Task<AiConnectAvatarVideoResponse> PostAvatarVideoMetronomeAsync(string audioBase64, string audioKey, string imageUrl, AiConnectMetadata metadata, bool skipProcess, CancellationToken cancellationToken);

        Task<AiConnectFeedbackResponse> PostAvatarFeedbackAsync(AiConnectAvatarFeedback feedback, CancellationToken cancellationToken);

        Task<AiConnectAvatarVideoResponse> GetAvatarVideoAsync(string id, CancellationToken cancellationToken);
    }
}
