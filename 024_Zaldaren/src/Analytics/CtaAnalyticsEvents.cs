namespace Zaldaren.Analytics
{
    /// <summary>
    /// Mixpanel event name constants for the call-to-action telemetry. Keep these in sync with
    /// <see cref="CtaAnalyticsProperties"/>.
    /// </summary>
    public static class CtaAnalyticsEvents
    {
        /// <summary>
        /// Emitted the first time a CTA instance becomes visible to the user.
        /// </summary>
        public const string CtaShown = "CTA Shown";

        /// <summary>
        /// Emitted when the user activates a CTA button or link.
        /// </summary>
        public const string CtaClicked = "CTA Clicked";
    }

    /// <summary>
    /// Mixpanel property name constants for CTA telemetry. Values in these
    /// properties are <em>classes</em> of UI surface and destination — never a
    /// file path, image URL, or course content.
    /// </summary>
    public static class CtaAnalyticsProperties
    {
        /// <summary>
        /// Identifies a single visible CTA occurrence (a banner, a menu item,
        /// a publish step) so that <c>CTA Shown</c> and <c>CTA Clicked</c>
        /// events for the same occurrence can be paired during analysis.
        /// One instance may contain multiple CTA events; for example, a banner
        /// with a headline and a button can emit one Shown event for the
        /// containing instance and separate Clicked events for each action.
        /// </summary>
        public const string CtaInstanceId = "cta_instance_id";

        /// <summary>
        /// Stable, product-defined UI surface name (for example,
        /// <c>translation_menu_callout</c> or <c>publish_dialog_banner</c>).
        /// </summary>
        public const string CtaLocation = "cta_location";

        /// <summary>
        /// UI control type for this CTA event: <c>button</c> or <c>link</c>.
        /// <para>
        /// <c>CTA Shown</c> uses this to describe the UI control that
        /// represents the CTA instance; <c>CTA Clicked</c> uses it on the
        /// clicked control event, not to describe the CTA instance as a whole.
        /// </para>
        /// </summary>
        public const string CtaType = "cta_type";

        /// <summary>
        /// Localized text shown on the CTA control. UI text is allowed by the
        /// telemetry contract; do not include URLs, file paths, image URLs, or
        /// course content.
        /// </summary>
        public const string CtaText = "cta_text";

        /// <summary>
        /// On <c>CTA Clicked</c> events only: stable class of action the user
        /// took (for example, <c>discover</c>, <c>download</c>,
        /// <c>contact_sales</c>).
        /// </summary>
        public const string CtaButton = "cta_button";

        /// <summary>
        /// Boolean property that indicates whether the displayed CTA control is
        /// the primary action. <c>true</c> means primary, for example a filled
        /// <c>Discover</c> button in a customer-facing purchase CTA; <c>false</c>
        /// means secondary.
        /// </summary>
        public const string CtaButtonIsPrimary = "cta_button_is_primary";

        /// <summary>
        /// Destination URL opened when a <c>CTA Clicked</c> event navigates, for
        /// example a product page or an external support/help URL. Use this to
        /// understand what happened after the user left the app or opened a
        /// browser. Do not copy credential URLs, tokenized URLs, file paths,
        /// image URLs, or course content here.
        /// </summary>
        public const string CtaDestination = "cta_destination";

        /// <summary>
        /// Well-known values for <see cref="CtaButton"/> on
        /// <see cref="CtaAnalyticsEvents.CtaClicked"/> events.
        /// </summary>
        public static class CtaButtonValue
        {
            /// <summary>Discover / learn more action (no purchase intent).</summary>
            public const string Discover = "discover";

            /// <summary>Download action.</summary>
            public const string Download = "download";

            /// <summary>Contact sales action.</summary>
            public const string ContactSales = "contact_sales";

            /// <summary>Start trial action.</summary>
            public const string StartTrial = "start_trial";

            /// <summary>Request trial action (when distinct from start trial).</summary>
            public const string RequestTrial = "request_trial";

            /// <summary>Generic learn more action.</summary>
            public const string LearnMore = "learn_more";

            /// <summary>Add Nova AI credits action in admin surfaces.</summary>
            public const string AddNovaCredits = "add_nova_credits";
            /// <summary>Purchase action in purchase dialogs or purchase CTAs.</summary>
            public const string Purchase = "purchase";

            /// <summary>Dismiss CTA without purchase intent.</summary>
            public const string Dismiss = "dismiss";

            /// <summary>Generate English video captions (translation menu callout).</summary>
            public const string GenerateCaptions = "generate_captions";

            /// <summary>Decline video caption generation (translation menu callout).</summary>
            public const string DeclineCaptions = "decline_captions";

            /// <summary>Undo declined video caption generation (toast after decline).</summary>
            public const string UndoGenerateCaptions = "undo_generate_captions";
        }

        /// <summary>
        /// Well-known values for <see cref="CtaLocation"/>.
        /// </summary>
        public static class CtaLocationValue
        {
            /// <summary>Callout in the Globe Translate dropdown menu.</summary>
            public const string TranslationMenuCallout = "translation_menu_callout";

            /// <summary>Banner in the publish dialog.</summary>
            public const string PublishDialogBanner = "publish_dialog_banner";

            /// <summary>Out-of-credits purchase banner in editor or admin dialogs.</summary>
            public const string NovaCreditBanner = "nova_credit_banner";

            /// <summary>AI Credits Usage banner in admin dialogs.</summary>
            public const string NovaCreditsUsageBanner = "nova_credits_usage_banner";

            /// <summary>Banner on the translate dialog (credit estimate area).</summary>
            public const string TranslateDialog = "translate_dialog";

            /// <summary>Caption-offer banner after a qualifying translate into non-English with no English captions.</summary>
            public const string TranslateDialogCaptionBanner = "translate_dialog_caption_banner";

            /// <summary>CTA banner on the Update Translations dialog.</summary>
            public const string UpdateTranslationsDialog = "update_translations_dialog";
        }

        /// <summary>
        /// Well-known values for <see cref="CtaType"/>.
        /// </summary>
        public static class CtaTypeValue
        {
            /// <summary>Button control.</summary>
            public const string Button = "button";

            /// <summary>Hyperlink control.</summary>
            public const string Link = "link";
        }
    }
}
