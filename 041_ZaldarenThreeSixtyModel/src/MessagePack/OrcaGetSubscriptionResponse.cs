/*
 * Part of the generated MessagePack resolver for this program's model types. It holds two lookup
 * tables: one maps each closed type to an integer index, the other maps the open generic
 * RemotableResult<> to its own index. It also holds formatters for records nested in
 * OrcaGetSubscriptionResponse. AiAssistantFormatter writes a record as a five-entry map whose keys
 * are pre-encoded byte spans, and reads a map back by switching on each key's byte length before
 * comparing the key bytes. FeaturesFormatter declares the key spans for its Ai_Assistant and
 * Localization entries.
 */
namespace MessagePack
{
    using System;
    using System.Collections.Generic;

    internal partial class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        private static partial class GeneratedMessagePackResolverGetFormatterHelper
        {
            /// <summary>
            /// Maps every closed type the resolver handles to a distinct integer, numbered
            /// consecutively from 0 to 208, so the capacity argument of 209 equals the entry count
            /// and the dictionary does not resize while it is filled. Array, nullable and
            /// collection types have their own entries, separate from their element types; for
            /// example, AiConnectInput[] is 3 while AiConnectInput is 89. The collection
            /// initializer calls Add for each entry, so listing one type twice would throw when the
            /// static fields are initialized. Any entry added here needs an unused index, and any
            /// code that selects a formatter by index must handle that index.
            /// </summary>
            private static readonly global::System.Collections.Generic.Dictionary<global::System.Type, int> closedTypeLookup = new global::System.Collections.Generic.Dictionary<global::System.Type, int>(209)
            {
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowDataFormDataTopicResponse[]), 0 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowOutlineItem[]), 1 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectImageModel[]), 2 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectInput[]), 3 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseAnswer[]), 4 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutput[]), 5 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutputData[]), 6 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseOutput[]), 7 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectVoice[]), 8 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.AiModel[]), 9 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.AiTtsLanguage[]), 10 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatChoice[]), 11 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatChunkChoice[]), 12 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatToolCall[]), 13 },
                { typeof(global::System.Nullable<global::Zaldaren.ThreeSixty.Model.AI.ChatFinishReason>), 14 },
                { typeof(global::System.Collections.Generic.Dictionary<string, string[]>), 15 },
                { typeof(global::System.Collections.Generic.Dictionary<string, string>), 16 },
                { typeof(global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<string>>), 17 },
                { typeof(global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.AiConnectLibraryVoice>), 18 },
                { typeof(global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.AiConnectVoiceAccent>), 19 },
                { typeof(global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.BulkMediaTranslationSource>), 20 },
                { typeof(global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.MediaTargetTranslationResult>), 21 },
                { typeof(global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.MediaTranslationTarget>), 22 },
                { typeof(global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.StockMedia>), 23 },
                { typeof(global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.TranslationProgress>), 24 },
                { typeof(global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.AI.ChatMessageContentPart>), 25 },
                { typeof(global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.AI.ChatTool>), 26 },
                { typeof(global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.AI.ChatToolCall>), 27 },
                { typeof(global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.Growth.Campaign>), 28 },
                { typeof(global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.Growth.EngagementEntity>), 29 },
                { typeof(global::System.Collections.Generic.List<global::Zaldaren.Translation.ApiTargetLanguage>), 30 },
                { typeof(global::System.Collections.Generic.List<global::Zaldaren.Translation.MediaTranslationTranscriptSegment>), 31 },
                { typeof(global::System.Collections.Generic.IDictionary<string, global::System.DateTime>), 32 },
                { typeof(global::System.Collections.Generic.IEnumerable<string>), 33 },
                { typeof(global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.Configuration.SharedLabsEntry>), 34 },
                { typeof(global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.GlobalFileItem>), 35 },
                { typeof(global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.GlobalFileType>), 36 },
                { typeof(global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.SubscriptionUser>), 37 },
                { typeof(global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.BillingDecision.PublishBillingDecision>), 38 },
                { typeof(global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.Publishing.PublishingContextEntry>), 39 },
                { typeof(global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.Publishing.PublishingLanguageCreateEntry>), 40 },
                { typeof(global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.Publishing.PublishingLanguageUpdateEntry>), 41 },
                { typeof(global::System.Collections.Generic.IReadOnlyList<string>), 42 },
                { typeof(global::Zaldaren.Configuration.Subscriptions.LocalizationBillingResult), 43 },
                { typeof(global::Zaldaren.Configuration.Subscriptions.LocalizationCreditSystem), 44 },
                { typeof(global::Zaldaren.Configuration.Subscriptions.NovaCreditStatus), 45 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseOutputType), 46 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AssetDownloadType), 47 },
                { typeof(global::Zaldaren.ThreeSixty.Model.DiagnosticLogMessageType), 48 },
                { typeof(global::Zaldaren.ThreeSixty.Model.SharedVoiceAge), 49 },
                { typeof(global::Zaldaren.ThreeSixty.Model.SharedVoiceCategory), 50 },
                { typeof(global::Zaldaren.ThreeSixty.Model.SharedVoiceGender), 51 },
                { typeof(global::Zaldaren.ThreeSixty.Model.SharedVoiceNoticePeriod), 52 },
                { typeof(global::Zaldaren.ThreeSixty.Model.SharedVoiceSort), 53 },
                { typeof(global::Zaldaren.ThreeSixty.Model.SharedVoiceUseCase), 54 },
                { typeof(global::Zaldaren.ThreeSixty.Model.XmlTagHandling), 55 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatFinishReason), 56 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatMessageContentPartType), 57 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatMessageRole), 58 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatPromptType), 59 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.FeedbackRating), 60 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AssetUnwatermark.AssetUnwatermarkOutcome), 61 },
                { typeof(global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectNoticeKind), 62 },
                { typeof(global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectOpenOutcome), 63 },
                { typeof(global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectSaveStatus), 64 },
                { typeof(global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.AiAssistant), 65 },
                { typeof(global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.Features), 66 },
                { typeof(global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.GetSubscription), 67 },
                { typeof(global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.GetSubscriptionData), 68 },
                { typeof(global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.Localization), 69 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectAddSharedVoiceResponse), 70 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectAvatarVideoResponse), 71 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowData), 72 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowDataContext), 73 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowDataFormData), 74 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowDataFormDataTopic), 75 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowDataFormDataTopicResponse), 76 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowOutlineItem), 77 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowResponse), 78 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowResponseChunk), 79 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectImageCaption), 80 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectImageEditRequest), 81 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectImageModel), 82 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectImageModels), 83 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectImageStatus), 84 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectImageStyle), 85 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectImageStylePreviewUrls), 86 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectImagesOutputDetails), 87 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectImagesResponse), 88 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectInput), 89 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectLibraryVoice), 90 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectMetadata), 91 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsData), 92 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponse), 93 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseAnswer), 94 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutput), 95 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutputData), 96 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectSummaryData), 97 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponse), 98 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseOutput), 99 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectTextToSpeechAlignment), 100 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectTextToSpeechResponse), 101 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJob), 102 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobAction), 103 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobActions), 104 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectVoice), 105 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectVoiceAccent), 106 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectVoiceAccentsResponse), 107 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectVoiceFineTuning), 108 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectVoiceLibraryResponse), 109 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectVoiceSharing), 110 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectVoices), 111 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AiConnectWriterData), 112 },
                { typeof(global::Zaldaren.ThreeSixty.Model.BulkMediaRetranslationParameters), 113 },
                { typeof(global::Zaldaren.ThreeSixty.Model.BulkMediaTranslationParameters), 114 },
                { typeof(global::Zaldaren.ThreeSixty.Model.BulkMediaTranslationSource), 115 },
                { typeof(global::Zaldaren.ThreeSixty.Model.BulkTranslationParameters), 116 },
                { typeof(global::Zaldaren.ThreeSixty.Model.ContentFile), 117 },
                { typeof(global::Zaldaren.ThreeSixty.Model.DesktopServiceDiagnosticInformation), 118 },
                { typeof(global::Zaldaren.ThreeSixty.Model.DiagnosticsResult), 119 },
                { typeof(global::Zaldaren.ThreeSixty.Model.Download), 120 },
                { typeof(global::Zaldaren.ThreeSixty.Model.EngagementIdentityParameters), 121 },
                { typeof(global::Zaldaren.ThreeSixty.Model.EngagementPayloadParameters), 122 },
                { typeof(global::Zaldaren.ThreeSixty.Model.GetChangeRequestParameters), 123 },
                { typeof(global::Zaldaren.ThreeSixty.Model.GetItemStacksParameters), 124 },
                { typeof(global::Zaldaren.ThreeSixty.Model.GlobalFileItem), 125 },
                { typeof(global::Zaldaren.ThreeSixty.Model.GlobalFileType), 126 },
                { typeof(global::Zaldaren.ThreeSixty.Model.GlobalFilesResponse), 127 },
                { typeof(global::Zaldaren.ThreeSixty.Model.MediaRetranslationResult), 128 },
                { typeof(global::Zaldaren.ThreeSixty.Model.MediaTargetTranslationResult), 129 },
                { typeof(global::Zaldaren.ThreeSixty.Model.MediaTranslationRequest), 130 },
                { typeof(global::Zaldaren.ThreeSixty.Model.MediaTranslationRequests), 131 },
                { typeof(global::Zaldaren.ThreeSixty.Model.MediaTranslationTarget), 132 },
                { typeof(global::Zaldaren.ThreeSixty.Model.MediaTranslationTranscript), 133 },
                { typeof(global::Zaldaren.ThreeSixty.Model.NetworkFailureLogMessage), 134 },
                { typeof(global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse), 135 },
                { typeof(global::Zaldaren.ThreeSixty.Model.OrcaGetUserPermissionsResponse), 136 },
                { typeof(global::Zaldaren.ThreeSixty.Model.PostChangeRequestParameters), 137 },
                { typeof(global::Zaldaren.ThreeSixty.Model.RemoteTranslationData), 138 },
                { typeof(global::Zaldaren.ThreeSixty.Model.SharedVoicesParameters), 139 },
                { typeof(global::Zaldaren.ThreeSixty.Model.StockMedia), 140 },
                { typeof(global::Zaldaren.ThreeSixty.Model.StockMediaSearchResponse), 141 },
                { typeof(global::Zaldaren.ThreeSixty.Model.SubscriptionUser), 142 },
                { typeof(global::Zaldaren.ThreeSixty.Model.SubscriptionUserAvatars), 143 },
                { typeof(global::Zaldaren.ThreeSixty.Model.SubscriptionUsersPageInfo), 144 },
                { typeof(global::Zaldaren.ThreeSixty.Model.SubscriptionUsersResponse), 145 },
                { typeof(global::Zaldaren.ThreeSixty.Model.SubscriptionUsersResults), 146 },
                { typeof(global::Zaldaren.ThreeSixty.Model.SupportedLanguage), 147 },
                { typeof(global::Zaldaren.ThreeSixty.Model.TranslatedContent), 148 },
                { typeof(global::Zaldaren.ThreeSixty.Model.TranslationGlossary), 149 },
                { typeof(global::Zaldaren.ThreeSixty.Model.TranslationProgress), 150 },
                { typeof(global::Zaldaren.ThreeSixty.Model.TranslationRequest), 151 },
                { typeof(global::Zaldaren.ThreeSixty.Model.XmlHandling), 152 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedback), 153 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackGeneratedContent), 154 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackInput), 155 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackOutput), 156 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackWorkflowContext), 157 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedback), 158 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackGeneratedContent), 159 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackResponse), 160 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackWorkflowContext), 161 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.AiLearnerCourseApiKey), 162 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.AiModel), 163 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.AiModelsResponse), 164 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.AiTtsLanguage), 165 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.AiTtsModel), 166 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.AiTtsModelRate), 167 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatChoice), 168 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatChunkChoice), 169 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatCompletion), 170 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatCompletionChunk), 171 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatCompletionMessage), 172 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatCompletionOptions), 173 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatMessage), 174 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatMessageContentPart), 175 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatPromptTokenDetails), 176 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatStructuredResponseFormat), 177 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatTokenUsage), 178 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatTool), 179 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatToolCall), 180 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AI.ChatToolCallFunction), 181 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AssetUnwatermark.AssetUnwatermarkRendition), 182 },
                { typeof(global::Zaldaren.ThreeSixty.Model.AssetUnwatermark.AssetUnwatermarkResult), 183 },
                { typeof(global::Zaldaren.ThreeSixty.Model.BillingDecision.BillingDecisionLanguagePair), 184 },
                { typeof(global::Zaldaren.ThreeSixty.Model.BillingDecision.PublishBillingDecision), 185 },
                { typeof(global::Zaldaren.ThreeSixty.Model.BillingDecision.PublishBillingDecisionResult), 186 },
                { typeof(global::Zaldaren.ThreeSixty.Model.BillingDecision.TranslationBillingDecisionResult), 187 },
                { typeof(global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectCreateResult), 188 },
                { typeof(global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectNotice), 189 },
                { typeof(global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectOpenResult), 190 },
                { typeof(global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectStageTicket), 191 },
                { typeof(global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectSummary), 192 },
                { typeof(global::Zaldaren.ThreeSixty.Model.Growth.Campaign), 193 },
                { typeof(global::Zaldaren.ThreeSixty.Model.Growth.CreditPurchaserIdentity), 194 },
                { typeof(global::Zaldaren.ThreeSixty.Model.Growth.EngagementEntity), 195 },
                { typeof(global::Zaldaren.ThreeSixty.Model.Growth.GrowthIdentityResponse), 196 },
                { typeof(global::Zaldaren.ThreeSixty.Model.Growth.StorylineEngagement), 197 },
                { typeof(global::Zaldaren.ThreeSixty.Model.Growth.StorylineEngagementParameters), 198 },
                { typeof(global::Zaldaren.ThreeSixty.Model.NovaCredits.NovaCreditStatusResult), 199 },
                { typeof(global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingCreateRequest), 200 },
                { typeof(global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingCreateResult), 201 },
                { typeof(global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingSession), 202 },
                { typeof(global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingUpdateRequest), 203 },
                { typeof(global::Zaldaren.ThreeSixty.Model.Publishing.PublishingContextEntry), 204 },
                { typeof(global::Zaldaren.ThreeSixty.Model.Publishing.PublishingLanguageCreateEntry), 205 },
                { typeof(global::Zaldaren.ThreeSixty.Model.Publishing.PublishingLanguageUpdateEntry), 206 },
                { typeof(global::Zaldaren.ThreeSixty.Model.Publishing.PublishingProblemDetails), 207 },
                { typeof(global::Zaldaren.ThreeSixty.Model.SharedLabs.SharedLabsFetchResult), 208 },
            };

            /// <summary>
            /// Keyed by the unbound generic definition RemotableResult&lt;&gt;, and indexed from 0
            /// separately from the closed-type table, so the same number can appear in both tables.
            /// Dictionary lookup uses exact Type equality, so a closed type such as
            /// RemotableResult&lt;int&gt; only matches this entry after it has been reduced to its
            /// generic type definition.
            /// </summary>
            private static readonly global::System.Collections.Generic.Dictionary<global::System.Type, int> openTypeLookup = new global::System.Collections.Generic.Dictionary<global::System.Type, int>(1)
            {
                { typeof(global::Zaldaren.ThreeSixty.Model.RemotableResult<>), 0 },
            };
        }

        internal partial class Zaldaren
        {
            internal partial class ThreeSixty
            {
                internal partial class Model
                {
                    internal partial record OrcaGetSubscriptionResponse
                    {
                        /// <summary>
                        /// Represents a formatter for serializing and deserializing AiAssistant instances using the MessagePack binary
                        /// serialization format.
                        /// </summary>
                        /// <remarks>This class is automatically generated and intended for internal use. It provides
                        /// methods to serialize an AiAssistant object to a MessagePack stream and to deserialize it from a stream. All
                        /// serialization is performed in the standard MessagePack map format, with property keys corresponding to
                        /// property names in UTF-8 encoding.</remarks>
                        internal sealed class AiAssistantFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.AiAssistant>
                        {
                            // Property names
                            private static global::System.ReadOnlySpan<byte> GetSpan_Status() => new byte[] { 166, 83, 116, 97, 116, 117, 115 }; // Status
                            /// <summary>
                            /// Each span starts with one header byte and then the UTF-8 bytes of
                            /// the name. Serialize writes the whole span as-is. The key comparisons
                            /// in Deserialize use Slice(1) to drop the header byte, because
                            /// ReadStringSpan returns only the key's content bytes. The Status span
                            /// is used only for writing, because its six-byte key is matched by
                            /// GetKey instead.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_Subscription_Status() => new byte[] { 179, 83, 117, 98, 115, 99, 114, 105, 112, 116, 105, 111, 110, 95, 83, 116, 97, 116, 117, 115 }; // Subscription_Status
                            /// <summary>
                            /// The name Term_Start is ten characters long, so its key is handled by
                            /// case 10 in Deserialize and compared against this span minus its
                            /// first byte.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_Term_Start() => new byte[] { 170, 84, 101, 114, 109, 95, 83, 116, 97, 114, 116 }; // Term_Start
                            /// <summary>
                            /// The name Term_End is eight characters long, so Deserialize matches
                            /// it with GetKey in case 8. This span is therefore read only by
                            /// Serialize.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_Term_End() => new byte[] { 168, 84, 101, 114, 109, 95, 69, 110, 100 }; // Term_End
                            /// <summary>
                            /// The name Trial_Enabled is thirteen characters long. Deserialize
                            /// compares it byte by byte in case 13, and Serialize writes it before
                            /// the boolean value.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_Trial_Enabled() => new byte[] { 173, 84, 114, 105, 97, 108, 95, 69, 110, 97, 98, 108, 101, 100 }; // Trial_Enabled

                            /// <summary>
                            /// Writes the record as a map of exactly five key/value pairs, in a
                            /// fixed order: Status, Subscription_Status, Term_Start, Term_End,
                            /// Trial_Enabled. For each pair it first writes a pre-encoded key, then
                            /// the value: the two strings and the two object values go through the
                            /// resolver from options, and the boolean is written directly.
                            /// Deserialize does not depend on this order, because it matches keys
                            /// by content. It does depend on the header count matching the number
                            /// of pairs actually written.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.AiAssistant value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                // A null record becomes a single nil value with no map header.
                                // Deserialize turns that nil back into null through TryReadNil.
                                if (value is null)
                                {
                                    writer.WriteNil();
                                    // Returning here is what stops a map header and fields from
                                    // being written after the nil.
                                    return;
                                }

                                // The resolver is read once and reused for all four formatter
                                // lookups below.
                                var formatterResolver = options.Resolver;
                                // The count of 5 must equal the number of key/value pairs written
                                // below. If a property were written without changing this number,
                                // a reader would treat the extra pair as the start of the next
                                // value in the stream.
                                writer.WriteMapHeader(5);
                                // The key goes out through WriteRaw because the span already
                                // contains its own string header. Writing it as a string would add
                                // a second header.
                                writer.WriteRaw(GetSpan_Status());
                                // GetFormatterWithVerify throws if the resolver has no formatter
                                // for the type. So whether a null Status or Subscription_Status is
                                // written as nil depends on the string formatter the resolver
                                // supplies.
                                global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Status, options);
                                writer.WriteRaw(GetSpan_Subscription_Status());
                                global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Subscription_Status, options);
                                writer.WriteRaw(GetSpan_Term_Start());
                                // Term_Start and Term_End are declared as object, so they are
                                // written and read through the resolver's formatter for object.
                                // The concrete type that comes back from Deserialize is decided by
                                // that formatter, not by this class.
                                global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<object>(formatterResolver).Serialize(ref writer, value.Term_Start, options);
                                writer.WriteRaw(GetSpan_Term_End());
                                global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<object>(formatterResolver).Serialize(ref writer, value.Term_End, options);
                                writer.WriteRaw(GetSpan_Trial_Enabled());
                                // The boolean is written directly by the writer, with no formatter
                                // lookup. Deserialize reads it the same way, with ReadBoolean.
                                writer.Write(value.Trial_Enabled);
                            }

                            /// <summary>
                            /// Reads a map in any key order. Each key is sent to a case by its byte
                            /// length and confirmed either by a 64-bit key comparison or by a
                            /// byte-wise comparison. Values under unrecognised keys are skipped.
                            /// Properties whose keys are missing keep their defaults: null for the
                            /// strings and objects, false for Trial_Enabled. If a key appears
                            /// twice, the later value overwrites the earlier one. For example, the
                            /// map {"Status":"active","Extra":1} sets Status to "active", skips the
                            /// 1, and leaves every other property at its default.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.AiAssistant Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                // A nil in place of a map yields null without touching the nesting
                                // depth, so no Depth decrement is needed on this path.
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                // DepthStep increases the reader's depth and throws once the
                                // configured security limit on nesting is passed. The matching
                                // reader.Depth-- before the return undoes that increase for the
                                // caller.
                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                // ReadMapHeader returns the number of key/value pairs, not a byte
                                // count. Each loop iteration below has to consume exactly one key
                                // and one value, or the reader falls out of step with the stream.
                                var length = reader.ReadMapHeader();
                                // These locals hold the values read so far. Any key that never
                                // appears leaves its local at the default shown, and that default
                                // is copied into the result.
                                var __Status__ = default(string);
                                var __Subscription_Status__ = default(string);
                                var __Term_Start__ = default(object);
                                var __Term_End__ = default(object);
                                var __Trial_Enabled__ = default(bool);

                                // For an empty map the length is 0, the loop body never runs, and
                                // the result has only default values.
                                for (int i = 0; i < length; i++)
                                {
                                    // The key must be a string. The span holds its bytes without
                                    // the string header, which is why the comparisons below slice
                                    // the header byte off the stored name spans.
                                    ReadOnlySpan<byte> stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    // The byte length narrows each key to at most one candidate
                                    // property, because the five names here have five different
                                    // lengths: 6, 19, 10, 8 and 13. A key whose length has no case
                                    // falls straight through to Skip.
                                    switch (stringKey.Length)
                                    {
                                        case 6:
                                            // GetKey turns the key bytes into a 64-bit number,
                                            // which is compared with the precomputed number for
                                            // this property name. This replaces a byte-wise
                                            // comparison for keys short enough to fit in that
                                            // number.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 126948300911699UL)
                                            {
                                                __Status__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                                // The continue jumps past reader.Skip, because the
                                                // value has just been consumed. Skipping it as well
                                                // would swallow the next key.
                                                continue;
                                            }
                                            // Reaching break means the length matched but the
                                            // bytes did not. Control then goes to Skip, which
                                            // discards the value of this unknown key.
                                            break;
                                        case 19:
                                            // Longer keys are compared byte by byte against the
                                            // stored name. The header byte of the stored span is
                                            // dropped with Slice(1) so that both sides hold only
                                            // the name's UTF-8 bytes.
                                            if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_Subscription_Status().Slice(1)))
                                            {
                                                __Subscription_Status__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                                continue;
                                            }
                                            break;
                                        case 10:
                                            if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_Term_Start().Slice(1)))
                                            {
                                                __Term_Start__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<object>(formatterResolver).Deserialize(ref reader, options);
                                                continue;
                                            }
                                            break;
                                        // Like Status, the eight-byte Term_End key is checked
                                        // through GetKey rather than through its span.
                                        case 8:
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7236797927391389012UL)
                                            {
                                                __Term_End__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<object>(formatterResolver).Deserialize(ref reader, options);
                                                continue;
                                            }
                                            break;
                                        case 13:
                                            if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_Trial_Enabled().Slice(1)))
                                            {
                                                // ReadBoolean throws if the value under
                                                // Trial_Enabled is not a MessagePack boolean. A nil,
                                                // for example, is not accepted here.
                                                __Trial_Enabled__ = reader.ReadBoolean();
                                                continue;
                                            }
                                            break;
                                    }

                                    // Discards the value of any key that matched no property,
                                    // including keys with a known length but different bytes. This
                                    // keeps the reader positioned at the next key, so maps that
                                    // carry extra fields can still be read.
                                    reader.Skip();
                                }

                                // The record starts from its parameterless constructor, and each
                                // read value is then applied with a with-expression. Each
                                // with-expression produces a new record copy that has one property
                                // changed.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.AiAssistant();
                                // The with-expressions set five separate properties, so the order
                                // in which they are applied does not change the final record.
                                ____result = ____result with { Status = __Status__ };
                                ____result = ____result with { Subscription_Status = __Subscription_Status__ };
                                ____result = ____result with { Term_Start = __Term_Start__ };
                                ____result = ____result with { Term_End = __Term_End__ };
                                ____result = ____result with { Trial_Enabled = __Trial_Enabled__ };
                                // This decrement balances the DepthStep at the start of the
                                // method. It is reached only when the whole map has been read
                                // without an exception.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Provides a formatter for serializing and deserializing <see cref="global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.Features"/>
                        /// objects using the MessagePack format.
                        /// </summary>
                        internal sealed partial class FeaturesFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.Features>
                        {

                            // Property names
                            private static global::System.ReadOnlySpan<byte> GetSpan_Ai_Assistant() => new byte[] { 172, 65, 105, 95, 65, 115, 115, 105, 115, 116, 97, 110, 116 }; // Ai_Assistant
                            /// <summary>
                            /// Ai_Assistant and Localization are both twelve characters long, so
                            /// their keys have the same byte length and cannot be told apart by
                            /// length alone. Distinguishing them needs a comparison of the bytes
                            /// that follow the header byte.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_Localization() => new byte[] { 172, 76, 111, 99, 97, 108, 105, 122, 97, 116, 105, 111, 110 }; // Localization

                        }
                    }
                }
            }
        }
    }
}
