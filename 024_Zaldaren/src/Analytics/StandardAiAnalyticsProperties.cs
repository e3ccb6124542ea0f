/*
 * Snake_case property keys for AI event payloads, roughly in alphabetical order and grouped by
 * blank lines, followed by two nested value vocabularies. Several keys share their strings with
 * other property classes, for example project_id, localization_project_id and publish_instance_id.
 * Two classes that set the same key on one event therefore write the same property.
 */
namespace Zaldaren.Analytics
{
    /// <summary>
    /// Stable standard-owned AI Mixpanel property names.
    /// </summary>
    public static class StandardAiAnalyticsProperties
    {
        public const string AiAvatarsCount = "ai_avatars_count";
        /// <summary>
        /// Enabled and included are separate tutor keys, so each is set on its own.
        /// </summary>
        public const string AiTutorEnabled = "ai_tutor_enabled";
        public const string AiTutorHasCustomLabel = "ai_tutor_has_custom_label";
        public const string AiTutorHasImage = "ai_tutor_has_image";
        public const string AiTutorIncluded = "ai_tutor_included";
        public const string AiTutorPosition = "ai_tutor_position";

        /// <summary>
        /// Pairs by name with the nested ChangeTypes class below, which holds created, updated and
        /// deleted.
        /// </summary>
        public const string ChangeType = "change_type";

        public const string ChatId = "chat_id";
        /// <summary>
        /// Pairs by name with the nested ChatModes class below.
        /// </summary>
        public const string ChatMode = "chat_mode";

        public const string ContentLength = "content_length";
        public const string ContentPosition = "content_position";
        /// <summary>
        /// Differs from ContentPosition only by the trailing s. They are two separate keys, so
        /// choose the singular or plural one deliberately.
        /// </summary>
        public const string ContentPositions = "content_positions";
        public const string ContentType = "content_type";

        public const string DocumentationSourceUrl = "documentation_source_url";

        public const string DropdownName = "dropdown_name";
        public const string DropdownLocation = "dropdown_location";

        public const string FilterLocation = "filter_location";
        public const string FilterName = "filter_name";
        public const string FilterPreviousValues = "filter_previous_values";
        public const string FilterValue = "filter_value";
        public const string FiltersApplied = "filters_applied";

        public const string GenerationAttempt = "generation_attempt";
        /// <summary>
        /// GenerationAttempt and GenerationAttempts also differ only by the trailing s and are
        /// separate properties.
        /// </summary>
        public const string GenerationAttempts = "generation_attempts";
        public const string GenerationResourceCount = "generation_resource_count";
        public const string GenerationType = "generation_type";

        public const string HighlightDescription = "highlight_description";

        public const string InsertAction = "insert_action";
        public const string InsertType = "insert_type";
        public const string InteractionSetHasSourceContext = "interaction_set_has_source_context";
        public const string InteractionSetId = "interaction_set_id";
        public const string InteractionSetTaskResourceType = "interaction_set_task_resource_type";
        public const string InteractionSetTaskType = "interaction_set_task_type";
        public const string InteractionSetWorkflowKey = "interaction_set_workflow_key";

        public const string IsChat = "is_chat";
        /// <summary>
        /// Same string as LocalizationAnalyticsProperties.LocalizationProjectId.
        /// </summary>
        public const string LocalizationProjectId = "localization_project_id";

        public const string PredefinedPrompt = "predefined_prompt";
        /// <summary>
        /// Same string as the ProjectId key in the localization and accessibility property classes.
        /// </summary>
        public const string ProjectId = "project_id";
        public const string ProjectDisplayLanguage = "project_display_language";
        public const string ProjectIsMultiLanguage = "project_is_multi_language";
        public const string ProjectLocale = "project_locale";
        public const string PromptAspectRatio = "prompt_aspect_ratio";
        public const string PromptCount = "prompt_count";
        public const string PromptLength = "prompt_length";
        public const string PromptNumber = "prompt_number";
        public const string PromptSuggestedFieldValue = "prompt_suggested_field_value";
        public const string PromptTriggersContentGeneration = "prompt_triggers_content_generation";
        public const string PromptType = "prompt_type";
        public const string PromptUsedSuggestedFields = "prompt_used_suggested_fields";
        /// <summary>
        /// Same string as LocalizationAnalyticsProperties.PublishInstanceId, so both write one
        /// property.
        /// </summary>
        public const string PublishInstanceId = "publish_instance_id";

        public const string ResponseNumber = "response_number";
        public const string ResponseType = "response_type";

        public const string SavedCount = "saved_count";
        public const string SavedTo = "saved_to";
        public const string SceneId = "scene_id";
        public const string SearchItemId = "search_item_id";
        public const string SearchItemName = "search_item_name";
        public const string SearchItemPosition = "search_item_position";
        public const string SearchLocation = "search_location";
        public const string SearchResultsDisplayed = "search_results_displayed";
        public const string SlideId = "slide_id";
        /// <summary>
        /// SlideType and SlideSubType are independent keys, and each is set on its own.
        /// </summary>
        public const string SlideType = "slide_type";
        public const string SlideSubType = "slide_sub_type";

        public const string ToolCallCount = "tool_call_count";
        public const string TriggerAction = "trigger_action";
        public const string TriggerEvent = "trigger_event";
        public const string TriggeredFrom = "triggered_from";

        public const string VoiceId = "voice_id";
        public const string VoiceName = "voice_name";

        public const string WatermarkAssetCount = "watermark_asset_count";
        /// <summary>
        /// The outcome and the reason of a watermark removal are split into two keys.
        /// </summary>
        public const string WatermarkRemovalOutcome = "watermark_removal_outcome";
        public const string WatermarkRemovalReason = "watermark_removal_reason";

        /// <summary>
        /// Reached as StandardAiAnalyticsProperties.ChangeTypes.Created and so on. Its values are
        /// lower-case single words.
        /// </summary>
        public static class ChangeTypes
        {
            public const string Created = "created";
            public const string Updated = "updated";
            public const string Deleted = "deleted";
        }

        public static class ChatModes
        {
            public const string Normal = "normal";
            public const string Media = "media";
            public const string Help = "help";
            public const string Content = "content";
            /// <summary>
            /// Multi-word modes use snake_case, as in quiz_and_summary.
            /// </summary>
            public const string QuizAndSummary = "quiz_and_summary";
            /// <summary>
            /// The identifier JavaScript maps to the single lower-case word javascript, not
            /// java_script.
            /// </summary>
            public const string JavaScript = "javascript";
        }
    }
}
