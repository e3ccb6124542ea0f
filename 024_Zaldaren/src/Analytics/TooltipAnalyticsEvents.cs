namespace Zaldaren.Analytics
{
    /// <summary>
    /// Mixpanel event name constants for the tooltip telemetry. Keep these in sync with
    /// <see cref="TooltipAnalyticsProperties"/>.
    /// </summary>
    public static class TooltipAnalyticsEvents
    {
        /// <summary>
        /// Emitted each time a tooltip becomes visible to the user. Not a unique-view indicator.
        /// </summary>
        public const string TooltipDisplayed = "Tooltip Displayed";

        /// <summary>
        /// Optional. Emitted when the user dismisses an actively displayed tooltip.
        /// </summary>
        public const string TooltipClosed = "Tooltip Closed";
    }

    /// <summary>
    /// Mixpanel property name constants for tooltip telemetry. Values in these
    /// properties are <em>classes</em> of tooltip and surface — never a URL,
    /// file path, image URL, course content, or other personal data.
    /// </summary>
    public static class TooltipAnalyticsProperties
    {
        /// <summary>
        /// Identifies a single presentation of a tooltip so that a <c>Tooltip Displayed</c>
        /// event and an optional <c>Tooltip Closed</c> event for the same presentation can
        /// be paired during analysis. Distinct from <c>tooltip_name</c>: one tooltip identity
        /// may be presented many times, each with its own instance id.
        /// </summary>
        public const string TooltipInstanceId = "tooltip_instance_id";

        /// <summary>
        /// Recurring tooltip identity (for example, <c>ai_chat_callout</c> or
        /// <c>language_picker_callout</c>), provided explicitly by each tooltip factory —
        /// not the CTA <c>cta_location</c> property.
        /// </summary>
        public const string TooltipName = "tooltip_name";

        /// <summary>
        /// Stable reporting family for recurring tooltip analysis (for example new_feature vs
        /// localization). Prefer this over generic area labels when slicing feature education tooltips.
        /// </summary>
        public const string TooltipCategory = "tooltip_category";

        /// <summary>
        /// On <c>Tooltip Closed</c> events only: how the tooltip was dismissed
        /// (<c>close</c>, <c>got_it</c>, or <c>learn_more</c>).
        /// </summary>
        public const string CloseMethod = "close_method";

        /// <summary>
        /// UI area where the tooltip was presented, for example <c>translate_dialog</c>.
        /// Omit when the tooltip is not specific to a known dialog or surface.
        /// </summary>
        public const string Surface = "surface";

        /// <summary>
        /// Estimated credits for translate-dialog tooltips (localization credits, not Nova).
        /// Populated per tooltip factory when the unified translate tooltip flow opens.
        /// </summary>
        public const string EstimatedCredits = "estimated_credits";

        /// <summary>
        /// Well-known values for <see cref="CloseMethod"/> on <c>Tooltip Closed</c> events.
        /// </summary>
        public static class CloseMethodValue
        {
            /// <summary>Dismissed with the close (X) control.</summary>
            public const string Close = "close";

            /// <summary>Dismissed with the primary "Got It" action.</summary>
            public const string GotIt = "got_it";

            /// <summary>Dismissed with the secondary "Learn More" action.</summary>
            public const string LearnMore = "learn_more";
        }

        /// <summary>
        /// Well-known values for <see cref="Surface"/>.
        /// </summary>
        public static class SurfaceValue
        {
            /// <summary>Translate dialog area (for example, its top-right corner).</summary>
            public const string TranslateDialog = "translate_dialog";
        }

        /// <summary>
        /// Well-known values for <see cref="TooltipCategory"/>.
        /// </summary>
        public static class TooltipCategoryValue
        {
            /// <summary>General new-feature tooltips and education.</summary>
            public const string NewFeature = "new_feature";

            /// <summary>Translation Demo File entry-point tooltips.</summary>
            public const string LocalizationDemoFile = "localization_demo_file";

            /// <summary>Product-led growth localization callouts (translate dialog caption prompt,
            /// menu callout, etc.).</summary>
            public const string LocalizationPlg = "localization_plg";

            /// <summary>Other localization-related tooltips that are not PLG-specific.</summary>
            public const string Localization = "localization";
        }

        /// <summary>
        /// Well-known values for <see cref="TooltipName"/> used in analytics fixtures and
        /// factory registration (recurring identity, distinct from CTA location values).
        /// </summary>
        public static class TooltipNameValue
        {
            /// <summary>AI Chat feature education tooltip on the Menu Ribbon.</summary>
            public const string AiChatCallout = "ai_chat_callout";

            /// <summary>AI Avatars feature education tooltip from the Insights menu.</summary>
            public const string AiAvatarsCallout = "ai_avatars_callout";

            /// <summary>Translation Demo File language picker callout on File &gt; Translate.</summary>
            public const string LanguagePickerCallout = "language_picker_callout";

            /// <summary>One-time translation callout on the Menu Ribbon.</summary>
            public const string VideoTranslationCallout = "video_translation_callout";

            /// <summary>Translate-dialog credit estimate / upgrade nudge.</summary>
            public const string TranslationCreditEstimate = "translation_credit_estimate";
        }
    }
}
