using MessagePack;
using MessagePack.Formatters;
using System;
using System.Collections.Generic;

#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168

#pragma warning disable SA1129 // Do not use default value type constructor
#pragma warning disable SA1309 // Field names should not begin with underscore
#pragma warning disable SA1312 // Variable names should be camelCase

namespace MessagePack
{
    internal partial class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        private static partial class GeneratedMessagePackResolverGetFormatterHelper
        {
            /// <summary>
            /// Returns a formatter as an untyped object, or null when neither table covers the
            /// type; every hit constructs a fresh instance, so asking twice for the same type gives
            /// two separate objects.
            /// </summary>
            internal static object GetFormatter(Type t)
            {
                // One key variable serves both lookups: the closed-type lookup fills it, and only
                // when that misses does the open-generic lookup overwrite it.
                int key;
                // The match is on exact Type identity, so List<StockMedia> reaches case 23, but
                // IList<StockMedia> or StockMedia[] does not unless it has its own entry; a miss
                // here moves on to the generic branch rather than returning.
                if (closedTypeLookup.TryGetValue(t, out key))
                {
                    // The values stored in closedTypeLookup must match these case labels one to
                    // one; if a table value and a label fall out of step, a type silently gets
                    // another type's formatter, or null.
                    switch (key)
                    {
                        // Cases 0 to 13 handle single-dimension arrays of model types;
                        // ArrayFormatter writes a MessagePack array and serializes each element
                        // with the element type's formatter from the resolver in the serializer
                        // options, which, when that resolver is this one, is for example
                        // AiConnectBlockGenerationWorkflowDataFormDataTopicResponseFormatter at
                        // case 76 for this first entry.
                        case 0: return new global::MessagePack.Formatters.ArrayFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowDataFormDataTopicResponse>();
                        case 1: return new global::MessagePack.Formatters.ArrayFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowOutlineItem>();
                        case 2: return new global::MessagePack.Formatters.ArrayFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectImageModel>();
                        case 3: return new global::MessagePack.Formatters.ArrayFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectInput>();
                        case 4: return new global::MessagePack.Formatters.ArrayFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseAnswer>();
                        case 5: return new global::MessagePack.Formatters.ArrayFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutput>();
                        case 6: return new global::MessagePack.Formatters.ArrayFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutputData>();
                        // Elements of AiConnectSummaryResponseOutput[] go through
                        // AiConnectSummaryResponseOutputFormatter at case 99, not through
                        // AiConnectSummaryResponseOutputTypeFormatter at case 46, which serves a
                        // different type.
                        case 7: return new global::MessagePack.Formatters.ArrayFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseOutput>();
                        case 8: return new global::MessagePack.Formatters.ArrayFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectVoice>();
                        // These two array element types come from the AI sub-namespace; their
                        // element formatters are AiModelFormatter at case 163 and
                        // AiTtsLanguageFormatter at case 165.
                        case 9: return new global::MessagePack.Formatters.ArrayFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiModel>();
                        case 10: return new global::MessagePack.Formatters.ArrayFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiTtsLanguage>();
                        // From here on, formatters are named without the global:: prefix. They
                        // resolve relative to the enclosing MessagePack namespace, so a Zaldaren
                        // name declared under MessagePack would shadow these references.
                        case 11: return new global::MessagePack.Formatters.ArrayFormatter<global::Zaldaren.ThreeSixty.Model.AI.ChatChoice>();
                        // ChatToolCall appears twice, as an array here and as a List at case 27,
                        // because T[] and List<T> are different Type objects and each needs its
                        // own entry; both lean on ChatToolCallFormatter at case 180 for their
                        // elements.
                        case 12: return new global::MessagePack.Formatters.ArrayFormatter<global::Zaldaren.ThreeSixty.Model.AI.ChatChunkChoice>();
                        case 13: return new global::MessagePack.Formatters.ArrayFormatter<global::Zaldaren.ThreeSixty.Model.AI.ChatToolCall>();
                        // NullableFormatter serves ChatFinishReason?, which shows ChatFinishReason
                        // is a value type; it writes nil when there is no value and otherwise
                        // hands the inner value to the ChatFinishReason formatter the options
                        // resolve, which through this resolver is the one built at case 56.
                        case 14: return new global::MessagePack.Formatters.NullableFormatter<global::Zaldaren.ThreeSixty.Model.AI.ChatFinishReason>();
                        // Cases 15 to 17 cover concrete Dictionary types keyed by string whose
                        // value types differ (string[], string, List<string>), so each is a
                        // separate exact-type entry and none of them matches the others.
                        case 15: return new global::MessagePack.Formatters.DictionaryFormatter<global::System.String, global::System.String[]>();
                        case 16: return new global::MessagePack.Formatters.DictionaryFormatter<global::System.String, global::System.String>();
                        case 17: return new global::MessagePack.Formatters.DictionaryFormatter<global::System.String, global::System.Collections.Generic.List<global::System.String>>();
                        // Cases 18 to 31 handle List<T> of model types, written as MessagePack
                        // arrays and read back as List<T>; each element goes through its own
                        // type's formatter, e.g. AiConnectLibraryVoiceFormatter at case 90 for
                        // this entry.
                        case 18: return new global::MessagePack.Formatters.ListFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectLibraryVoice>();
                        case 19: return new global::MessagePack.Formatters.ListFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectVoiceAccent>();
                        case 20: return new global::MessagePack.Formatters.ListFormatter<global::Zaldaren.ThreeSixty.Model.BulkMediaTranslationSource>();
                        case 21: return new global::MessagePack.Formatters.ListFormatter<global::Zaldaren.ThreeSixty.Model.MediaTargetTranslationResult>();
                        case 22: return new global::MessagePack.Formatters.ListFormatter<global::Zaldaren.ThreeSixty.Model.MediaTranslationTarget>();
                        case 23: return new global::MessagePack.Formatters.ListFormatter<global::Zaldaren.ThreeSixty.Model.StockMedia>();
                        case 24: return new global::MessagePack.Formatters.ListFormatter<global::Zaldaren.ThreeSixty.Model.TranslationProgress>();
                        case 25: return new global::MessagePack.Formatters.ListFormatter<global::Zaldaren.ThreeSixty.Model.AI.ChatMessageContentPart>();
                        case 26: return new global::MessagePack.Formatters.ListFormatter<global::Zaldaren.ThreeSixty.Model.AI.ChatTool>();
                        case 27: return new global::MessagePack.Formatters.ListFormatter<global::Zaldaren.ThreeSixty.Model.AI.ChatToolCall>();
                        // Both Growth element types have object formatters further down,
                        // CampaignFormatter at case 193 and EngagementEntityFormatter at case 195.
                        case 28: return new global::MessagePack.Formatters.ListFormatter<global::Zaldaren.ThreeSixty.Model.Growth.Campaign>();
                        case 29: return new global::MessagePack.Formatters.ListFormatter<global::Zaldaren.ThreeSixty.Model.Growth.EngagementEntity>();
                        // These two element types live under Zaldaren.Translation rather than
                        // Zaldaren.ThreeSixty.Model, yet are served by the same table and switch
                        // as the rest.
                        case 30: return new global::MessagePack.Formatters.ListFormatter<global::Zaldaren.Translation.ApiTargetLanguage>();
                        case 31: return new global::MessagePack.Formatters.ListFormatter<global::Zaldaren.Translation.MediaTranslationTranscriptSegment>();
                        // Cases 32 to 42 serve members declared as interface types; because an
                        // interface cannot be instantiated, InterfaceDictionaryFormatter reads an
                        // IDictionary<string, DateTime> back as a concrete Dictionary<string,
                        // DateTime>.
                        case 32: return new global::MessagePack.Formatters.InterfaceDictionaryFormatter<global::System.String, global::System.DateTime>();
                        // This entry matches only a declared type of exactly IEnumerable<string>;
                        // a member typed List<string> or string[] does not reach it.
                        case 33: return new global::MessagePack.Formatters.InterfaceEnumerableFormatter<global::System.String>();
                        // IReadOnlyList<T> members are written as arrays and read back into a
                        // concrete collection chosen by the formatter, so code that consumes
                        // deserialized values should depend only on the IReadOnlyList<T> contract.
                        case 34: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::Zaldaren.Configuration.SharedLabsEntry>();
                        case 35: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::Zaldaren.ThreeSixty.Model.GlobalFileItem>();
                        case 36: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::Zaldaren.ThreeSixty.Model.GlobalFileType>();
                        case 37: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::Zaldaren.ThreeSixty.Model.SubscriptionUser>();
                        case 38: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::Zaldaren.ThreeSixty.Model.BillingDecision.PublishBillingDecision>();
                        case 39: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::Zaldaren.ThreeSixty.Model.Publishing.PublishingContextEntry>();
                        case 40: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::Zaldaren.ThreeSixty.Model.Publishing.PublishingLanguageCreateEntry>();
                        case 41: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::Zaldaren.ThreeSixty.Model.Publishing.PublishingLanguageUpdateEntry>();
                        // IReadOnlyList<string> is a separate entry from IEnumerable<string> at
                        // case 33, so the declared interface of a string sequence decides which of
                        // the two formatters handles it.
                        case 42: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::System.String>();
                        // From here to case 208, each case builds a formatter dedicated to one
                        // model type and takes no type arguments; every formatter named here needs
                        // an accessible parameterless constructor, because the switch passes
                        // nothing.
                        case 43: return new Zaldaren.Configuration.Subscriptions.LocalizationBillingResultFormatter();
                        case 44: return new Zaldaren.Configuration.Subscriptions.LocalizationCreditSystemFormatter();
                        case 45: return new Zaldaren.Configuration.Subscriptions.NovaCreditStatusFormatter();
                        case 46: return new Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseOutputTypeFormatter();
                        case 47: return new Zaldaren.ThreeSixty.Model.AssetDownloadTypeFormatter();
                        case 48: return new Zaldaren.ThreeSixty.Model.DiagnosticLogMessageTypeFormatter();
                        case 49: return new Zaldaren.ThreeSixty.Model.SharedVoiceAgeFormatter();
                        case 50: return new Zaldaren.ThreeSixty.Model.SharedVoiceCategoryFormatter();
                        case 51: return new Zaldaren.ThreeSixty.Model.SharedVoiceGenderFormatter();
                        case 52: return new Zaldaren.ThreeSixty.Model.SharedVoiceNoticePeriodFormatter();
                        case 53: return new Zaldaren.ThreeSixty.Model.SharedVoiceSortFormatter();
                        case 54: return new Zaldaren.ThreeSixty.Model.SharedVoiceUseCaseFormatter();
                        case 55: return new Zaldaren.ThreeSixty.Model.XmlTagHandlingFormatter();
                        // This is the formatter the NullableFormatter at case 14 relies on when a
                        // ChatFinishReason value is present.
                        case 56: return new Zaldaren.ThreeSixty.Model.AI.ChatFinishReasonFormatter();
                        case 57: return new Zaldaren.ThreeSixty.Model.AI.ChatMessageContentPartTypeFormatter();
                        case 58: return new Zaldaren.ThreeSixty.Model.AI.ChatMessageRoleFormatter();
                        case 59: return new Zaldaren.ThreeSixty.Model.AI.ChatPromptTypeFormatter();
                        case 60: return new Zaldaren.ThreeSixty.Model.AI.FeedbackRatingFormatter();
                        case 61: return new Zaldaren.ThreeSixty.Model.AssetUnwatermark.AssetUnwatermarkOutcomeFormatter();
                        case 62: return new Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectNoticeKindFormatter();
                        case 63: return new Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectOpenOutcomeFormatter();
                        case 64: return new Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectSaveStatusFormatter();
                        // OrcaGetSubscriptionResponse qualifies the five formatter names in cases
                        // 65 to 69, while case 135 builds a formatter for
                        // OrcaGetSubscriptionResponse itself; they are separate entries with
                        // separate keys.
                        case 65: return new Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.AiAssistantFormatter();
                        case 66: return new Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.FeaturesFormatter();
                        case 67: return new Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.GetSubscriptionFormatter();
                        case 68: return new Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.GetSubscriptionDataFormatter();
                        case 69: return new Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.LocalizationFormatter();
                        case 70: return new Zaldaren.ThreeSixty.Model.AiConnectAddSharedVoiceResponseFormatter();
                        case 71: return new Zaldaren.ThreeSixty.Model.AiConnectAvatarVideoResponseFormatter();
                        case 72: return new Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowDataFormatter();
                        case 73: return new Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowDataContextFormatter();
                        case 74: return new Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowDataFormDataFormatter();
                        case 75: return new Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowDataFormDataTopicFormatter();
                        case 76: return new Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowDataFormDataTopicResponseFormatter();
                        case 77: return new Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowOutlineItemFormatter();
                        case 78: return new Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowResponseFormatter();
                        case 79: return new Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowResponseChunkFormatter();
                        case 80: return new Zaldaren.ThreeSixty.Model.AiConnectImageCaptionFormatter();
                        case 81: return new Zaldaren.ThreeSixty.Model.AiConnectImageEditRequestFormatter();
                        case 82: return new Zaldaren.ThreeSixty.Model.AiConnectImageModelFormatter();
                        // AiConnectImageModelsFormatter here and AiConnectImageModelFormatter at
                        // case 82 serve different types, and only the singular one is used for the
                        // elements of the array at case 2.
                        case 83: return new Zaldaren.ThreeSixty.Model.AiConnectImageModelsFormatter();
                        case 84: return new Zaldaren.ThreeSixty.Model.AiConnectImageStatusFormatter();
                        case 85: return new Zaldaren.ThreeSixty.Model.AiConnectImageStyleFormatter();
                        case 86: return new Zaldaren.ThreeSixty.Model.AiConnectImageStylePreviewUrlsFormatter();
                        case 87: return new Zaldaren.ThreeSixty.Model.AiConnectImagesOutputDetailsFormatter();
                        case 88: return new Zaldaren.ThreeSixty.Model.AiConnectImagesResponseFormatter();
                        case 89: return new Zaldaren.ThreeSixty.Model.AiConnectInputFormatter();
                        case 90: return new Zaldaren.ThreeSixty.Model.AiConnectLibraryVoiceFormatter();
                        case 91: return new Zaldaren.ThreeSixty.Model.AiConnectMetadataFormatter();
                        case 92: return new Zaldaren.ThreeSixty.Model.AiConnectQuestionsDataFormatter();
                        case 93: return new Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseFormatter();
                        case 94: return new Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseAnswerFormatter();
                        case 95: return new Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutputFormatter();
                        case 96: return new Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutputDataFormatter();
                        case 97: return new Zaldaren.ThreeSixty.Model.AiConnectSummaryDataFormatter();
                        case 98: return new Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseFormatter();
                        case 99: return new Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseOutputFormatter();
                        case 100: return new Zaldaren.ThreeSixty.Model.AiConnectTextToSpeechAlignmentFormatter();
                        case 101: return new Zaldaren.ThreeSixty.Model.AiConnectTextToSpeechResponseFormatter();
                        case 102: return new Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobFormatter();
                        case 103: return new Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobActionFormatter();
                        case 104: return new Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobActionsFormatter();
                        case 105: return new Zaldaren.ThreeSixty.Model.AiConnectVoiceFormatter();
                        case 106: return new Zaldaren.ThreeSixty.Model.AiConnectVoiceAccentFormatter();
                        case 107: return new Zaldaren.ThreeSixty.Model.AiConnectVoiceAccentsResponseFormatter();
                        case 108: return new Zaldaren.ThreeSixty.Model.AiConnectVoiceFineTuningFormatter();
                        case 109: return new Zaldaren.ThreeSixty.Model.AiConnectVoiceLibraryResponseFormatter();
                        case 110: return new Zaldaren.ThreeSixty.Model.AiConnectVoiceSharingFormatter();
                        case 111: return new Zaldaren.ThreeSixty.Model.AiConnectVoicesFormatter();
                        case 112: return new Zaldaren.ThreeSixty.Model.AiConnectWriterDataFormatter();
                        case 113: return new Zaldaren.ThreeSixty.Model.BulkMediaRetranslationParametersFormatter();
                        case 114: return new Zaldaren.ThreeSixty.Model.BulkMediaTranslationParametersFormatter();
                        case 115: return new Zaldaren.ThreeSixty.Model.BulkMediaTranslationSourceFormatter();
                        case 116: return new Zaldaren.ThreeSixty.Model.BulkTranslationParametersFormatter();
                        // Formatters reached through a model type's own name are written with a
                        // full global:: path, as here and in cases 128 to 133, 140, 141, 147, 148,
                        // 150, 151 and 174; cases 21, 23 and 24 show that
                        // MediaTargetTranslationResult, StockMedia and TranslationProgress are
                        // types, so those formatters sit inside their model types, and moving one
                        // out means changing its path here.
                        case 117: return new global::Zaldaren.ThreeSixty.Model.ContentFile.ContentFileFormatter();
                        case 118: return new Zaldaren.ThreeSixty.Model.DesktopServiceDiagnosticInformationFormatter();
                        case 119: return new Zaldaren.ThreeSixty.Model.DiagnosticsResultFormatter();
                        case 120: return new Zaldaren.ThreeSixty.Model.DownloadFormatter();
                        case 121: return new Zaldaren.ThreeSixty.Model.EngagementIdentityParametersFormatter();
                        case 122: return new Zaldaren.ThreeSixty.Model.EngagementPayloadParametersFormatter();
                        case 123: return new Zaldaren.ThreeSixty.Model.GetChangeRequestParametersFormatter();
                        case 124: return new Zaldaren.ThreeSixty.Model.GetItemStacksParametersFormatter();
                        case 125: return new Zaldaren.ThreeSixty.Model.GlobalFileItemFormatter();
                        case 126: return new Zaldaren.ThreeSixty.Model.GlobalFileTypeFormatter();
                        case 127: return new Zaldaren.ThreeSixty.Model.GlobalFilesResponseFormatter();
                        case 128: return new global::Zaldaren.ThreeSixty.Model.MediaRetranslationResult.MediaRetranslationResultFormatter();
                        // List<MediaTargetTranslationResult> at case 21 writes each element
                        // through this formatter when this resolver is in use, so changing this
                        // formatter's layout changes those lists too.
                        case 129: return new global::Zaldaren.ThreeSixty.Model.MediaTargetTranslationResult.MediaTargetTranslationResultFormatter();
                        case 130: return new global::Zaldaren.ThreeSixty.Model.MediaTranslationRequest.MediaTranslationRequestFormatter();
                        case 131: return new global::Zaldaren.ThreeSixty.Model.MediaTranslationRequests.MediaTranslationRequestsFormatter();
                        case 132: return new global::Zaldaren.ThreeSixty.Model.MediaTranslationTarget.MediaTranslationTargetFormatter();
                        case 133: return new global::Zaldaren.ThreeSixty.Model.MediaTranslationTranscript.MediaTranslationTranscriptFormatter();
                        case 134: return new Zaldaren.ThreeSixty.Model.NetworkFailureLogMessageFormatter();
                        case 135: return new Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponseFormatter();
                        case 136: return new Zaldaren.ThreeSixty.Model.OrcaGetUserPermissionsResponseFormatter();
                        case 137: return new Zaldaren.ThreeSixty.Model.PostChangeRequestParametersFormatter();
                        case 138: return new Zaldaren.ThreeSixty.Model.RemoteTranslationDataFormatter();
                        case 139: return new Zaldaren.ThreeSixty.Model.SharedVoicesParametersFormatter();
                        case 140: return new global::Zaldaren.ThreeSixty.Model.StockMedia.StockMediaFormatter();
                        case 141: return new global::Zaldaren.ThreeSixty.Model.StockMediaSearchResponse.StockMediaSearchResponseFormatter();
                        case 142: return new Zaldaren.ThreeSixty.Model.SubscriptionUserFormatter();
                        case 143: return new Zaldaren.ThreeSixty.Model.SubscriptionUserAvatarsFormatter();
                        case 144: return new Zaldaren.ThreeSixty.Model.SubscriptionUsersPageInfoFormatter();
                        case 145: return new Zaldaren.ThreeSixty.Model.SubscriptionUsersResponseFormatter();
                        case 146: return new Zaldaren.ThreeSixty.Model.SubscriptionUsersResultsFormatter();
                        case 147: return new global::Zaldaren.ThreeSixty.Model.SupportedLanguage.SupportedLanguageFormatter();
                        case 148: return new global::Zaldaren.ThreeSixty.Model.TranslatedContent.TranslatedContentFormatter();
                        case 149: return new Zaldaren.ThreeSixty.Model.TranslationGlossaryFormatter();
                        case 150: return new global::Zaldaren.ThreeSixty.Model.TranslationProgress.TranslationProgressFormatter();
                        case 151: return new global::Zaldaren.ThreeSixty.Model.TranslationRequest.TranslationRequestFormatter();
                        case 152: return new Zaldaren.ThreeSixty.Model.XmlHandlingFormatter();
                        case 153: return new Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackFormatter();
                        case 154: return new Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackGeneratedContentFormatter();
                        case 155: return new Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackInputFormatter();
                        case 156: return new Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackOutputFormatter();
                        case 157: return new Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackWorkflowContextFormatter();
                        case 158: return new Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackFormatter();
                        case 159: return new Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackGeneratedContentFormatter();
                        case 160: return new Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackResponseFormatter();
                        case 161: return new Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackWorkflowContextFormatter();
                        case 162: return new Zaldaren.ThreeSixty.Model.AI.AiLearnerCourseApiKeyFormatter();
                        case 163: return new Zaldaren.ThreeSixty.Model.AI.AiModelFormatter();
                        case 164: return new Zaldaren.ThreeSixty.Model.AI.AiModelsResponseFormatter();
                        case 165: return new Zaldaren.ThreeSixty.Model.AI.AiTtsLanguageFormatter();
                        case 166: return new Zaldaren.ThreeSixty.Model.AI.AiTtsModelFormatter();
                        case 167: return new Zaldaren.ThreeSixty.Model.AI.AiTtsModelRateFormatter();
                        case 168: return new Zaldaren.ThreeSixty.Model.AI.ChatChoiceFormatter();
                        case 169: return new Zaldaren.ThreeSixty.Model.AI.ChatChunkChoiceFormatter();
                        case 170: return new Zaldaren.ThreeSixty.Model.AI.ChatCompletionFormatter();
                        case 171: return new Zaldaren.ThreeSixty.Model.AI.ChatCompletionChunkFormatter();
                        case 172: return new Zaldaren.ThreeSixty.Model.AI.ChatCompletionMessageFormatter();
                        case 173: return new Zaldaren.ThreeSixty.Model.AI.ChatCompletionOptionsFormatter();
                        // ChatMessage's formatter is reached through the ChatMessage name with a
                        // global:: path, unlike its AI neighbours, which are named directly under
                        // the AI namespace.
                        case 174: return new global::Zaldaren.ThreeSixty.Model.AI.ChatMessage.ChatMessageFormatter();
                        case 175: return new Zaldaren.ThreeSixty.Model.AI.ChatMessageContentPartFormatter();
                        case 176: return new Zaldaren.ThreeSixty.Model.AI.ChatPromptTokenDetailsFormatter();
                        case 177: return new Zaldaren.ThreeSixty.Model.AI.ChatStructuredResponseFormatFormatter();
                        case 178: return new Zaldaren.ThreeSixty.Model.AI.ChatTokenUsageFormatter();
                        case 179: return new Zaldaren.ThreeSixty.Model.AI.ChatToolFormatter();
                        case 180: return new Zaldaren.ThreeSixty.Model.AI.ChatToolCallFormatter();
                        case 181: return new Zaldaren.ThreeSixty.Model.AI.ChatToolCallFunctionFormatter();
                        case 182: return new Zaldaren.ThreeSixty.Model.AssetUnwatermark.AssetUnwatermarkRenditionFormatter();
                        case 183: return new Zaldaren.ThreeSixty.Model.AssetUnwatermark.AssetUnwatermarkResultFormatter();
                        case 184: return new Zaldaren.ThreeSixty.Model.BillingDecision.BillingDecisionLanguagePairFormatter();
                        // PublishBillingDecisionFormatter serves the elements of
                        // IReadOnlyList<PublishBillingDecision> at case 38.
                        case 185: return new Zaldaren.ThreeSixty.Model.BillingDecision.PublishBillingDecisionFormatter();
                        case 186: return new Zaldaren.ThreeSixty.Model.BillingDecision.PublishBillingDecisionResultFormatter();
                        case 187: return new Zaldaren.ThreeSixty.Model.BillingDecision.TranslationBillingDecisionResultFormatter();
                        case 188: return new Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectCreateResultFormatter();
                        case 189: return new Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectNoticeFormatter();
                        case 190: return new Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectOpenResultFormatter();
                        case 191: return new Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectStageTicketFormatter();
                        case 192: return new Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectSummaryFormatter();
                        case 193: return new Zaldaren.ThreeSixty.Model.Growth.CampaignFormatter();
                        case 194: return new Zaldaren.ThreeSixty.Model.Growth.CreditPurchaserIdentityFormatter();
                        case 195: return new Zaldaren.ThreeSixty.Model.Growth.EngagementEntityFormatter();
                        case 196: return new Zaldaren.ThreeSixty.Model.Growth.GrowthIdentityResponseFormatter();
                        case 197: return new Zaldaren.ThreeSixty.Model.Growth.StorylineEngagementFormatter();
                        case 198: return new Zaldaren.ThreeSixty.Model.Growth.StorylineEngagementParametersFormatter();
                        // NovaCreditStatusResult here and NovaCreditStatus at case 45 are
                        // different types in different namespaces, each with its own key and
                        // formatter.
                        case 199: return new Zaldaren.ThreeSixty.Model.NovaCredits.NovaCreditStatusResultFormatter();
                        case 200: return new Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingCreateRequestFormatter();
                        case 201: return new Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingCreateResultFormatter();
                        case 202: return new Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingSessionFormatter();
                        case 203: return new Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingUpdateRequestFormatter();
                        // The three Publishing entry formatters at cases 204 to 206 serve the
                        // elements of the IReadOnlyList entries at cases 39 to 41.
                        case 204: return new Zaldaren.ThreeSixty.Model.Publishing.PublishingContextEntryFormatter();
                        case 205: return new Zaldaren.ThreeSixty.Model.Publishing.PublishingLanguageCreateEntryFormatter();
                        case 206: return new Zaldaren.ThreeSixty.Model.Publishing.PublishingLanguageUpdateEntryFormatter();
                        case 207: return new Zaldaren.ThreeSixty.Model.Publishing.PublishingProblemDetailsFormatter();
                        case 208: return new Zaldaren.ThreeSixty.Model.SharedLabs.SharedLabsFetchResultFormatter();
                        // Once the closed lookup has succeeded, the else-if is skipped, so a table
                        // value with no matching case, e.g. a key above 208, returns null here and
                        // is never retried as an open generic.
                        default: return null;
                    }
                }
                else if (t.IsGenericType && openTypeLookup.TryGetValue(t.GetGenericTypeDefinition(), out key))
                {
                    // Reached only when the exact type is missing from closedTypeLookup and t is
                    // generic; GetGenericTypeDefinition strips the arguments, so a type G<Foo> is
                    // looked up as G<> and one entry covers every argument list. The short-circuit
                    // && matters because GetGenericTypeDefinition throws InvalidOperationException
                    // on a non-generic type.
                    switch (key)
                    {
                        // MakeGenericType closes RemotableResultFormatter<> over t's own type
                        // arguments, so a requested type with argument Foo yields
                        // RemotableResultFormatter<Foo>; the argument count must match the
                        // formatter's type parameters or MakeGenericType throws ArgumentException,
                        // and Activator.CreateInstance needs a public parameterless constructor.
                        // This reflection work is repeated on every call that reaches this line.
                        case 0: return System.Activator.CreateInstance(typeof(Zaldaren.ThreeSixty.Model.RemotableResultFormatter<>).MakeGenericType(t.GenericTypeArguments));
                        // As in the first switch, any openTypeLookup value other than 0 produces
                        // null.
                        default: return null;
                    }
                }

                // Reached for a non-generic type missing from closedTypeLookup, or a generic type
                // whose definition is missing from openTypeLookup; null here means this resolver
                // offers no formatter for t.
                return null;
            }
        }
    }
}

#pragma warning restore 168
#pragma warning restore 414
#pragma warning restore 612
#pragma warning restore 618
#pragma warning restore SA1129 // Do not use default value type constructor
#pragma warning restore SA1309 // Field names should not begin with underscore
#pragma warning restore SA1312 // Variable names should be camelCase
