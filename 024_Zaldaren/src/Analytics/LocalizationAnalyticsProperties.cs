namespace Zaldaren.Analytics
{
    /// <summary>
    /// Mixpanel property names used for Global Translation analytics (CourseText translation, audio generation).
    /// </summary>
    public static class LocalizationAnalyticsProperties
    {
        /// <summary>Project identifier for the localization service.</summary>
        public const string ProjectId = "project_id";

        /// <summary>Alias of <see cref="ProjectId"/> for Mixpanel CourseText localization events.</summary>
        public const string LocalizationProjectId = "localization_project_id";

        /// <summary>Localization project id on the original view when switching to the translated Translation Demo File.</summary>
        public const string DemoFileOriginalLocalizationProjectId = "localization_demo_file_original_id";

        /// <summary>Localization project id on the new view after switching to the translated Translation Demo File.</summary>
        public const string DemoFileNewLocalizationProjectId = "localization_demo_file_new_id";

        /// <summary>Id of the unique publish click instance.</summary>
        public const string PublishInstanceId = "publish_instance_id";

        /// <summary>Issue type for translation dictionary (e.g. courseText).</summary>
        public const string CourseText = "courseText";

        /// <summary>Issue type for audio.</summary>
        public const string Audio = "audio";

        /// <summary>Issue type for video.</summary>
        public const string Video = "video";

        /// <summary>Issue type for image.</summary>
        public const string Image = "image";

        /// <summary>Issue type for attachment.</summary>
        public const string Attachment = "attachment";

        /// <summary>Layout issue code being resolved.</summary>
        public const string LayoutIssueFeedbackIssueCode = "code";

        /// <summary>The type of layout action being performed.</summary>
        public const string LayoutIssueFeedbackLayoutActionType = "layout_action_type";

        /// <summary>The layout action shape location.</summary>
        public const string LayoutIssueFeedbackLayoutShapeLeft = "layout_action_shape_left";

        /// <summary>The layout action shape location.</summary>
        public const string LayoutIssueFeedbackLayoutShapeTop = "layout_action_shape_top";

        /// <summary>The layout action shape location.</summary>
        public const string LayoutIssueFeedbackLayoutShapeWidth = "layout_action_shape_width";

        /// <summary>The layout action shape location.</summary>
        public const string LayoutIssueFeedbackLayoutShapeHeight = "layout_action_shape_height";

        /// <summary>
        /// Bulk-action operation type such as preview, apply, or reset.
        /// </summary>
        public const string LayoutBulkActionOperation = "operation";

        /// <summary>
        /// Number of layout issues selected for a bulk fit action.
        /// </summary>
        public const string LayoutBulkActionSelectedCount = "selected_count";

        /// <summary>
        /// Number of layout issues that successfully applied a fit action.
        /// </summary>
        public const string LayoutBulkActionAppliedCount = "applied_count";

        /// <summary>
        /// Number of layout issues that failed during a fit action.
        /// </summary>
        public const string LayoutBulkActionFailedCount = "failed_count";

        /// <summary>
        /// Correlates preview, apply, and reset events for the same bulk review.
        /// </summary>
        public const string LayoutBulkOperationId = "bulk_operation_id";

        /// <summary>Layout issue finder feedback text.</summary>
        public const string LayoutIssueFinderFeedbackText = "feedbackText";

        /// <summary>Layout issue finder feedback image.</summary>
        public const string LayoutIssueFinderFeedbackImageUrl = "imageUrl";

        /// <summary>
        /// Audience for the translate out-of-credits dialog: free_user, paid_user, agency_user_editor, agency_user_admin.
        /// </summary>
        public const string OutOfCreditsDialogAudience = "audience";

        /// <summary>
        /// Result of the translate out-of-credits dialog: buy_credits, subscribe, not_now, dismissed.
        /// </summary>
        public const string OutOfCreditsDialogResult = "result";

        /// <summary>Localization CSAT score from 1 to 5.</summary>
        public const string LocalizationCsatSurveyRating = "rating";

        /// <summary>Selected localization CSAT factors.</summary>
        public const string LocalizationCsatSurveyFactors = "factors";

        /// <summary>Selected localization CSAT factor reason.</summary>
        public const string LocalizationCsatSurveyFactorReason = "factor_reason";

        /// <summary>Selected localization CSAT other reason.</summary>
        public const string LocalizationCsatSurveyOtherReason = "other_reason";

        /// <summary>Nova credit status at check time: healthy, low, or none.</summary>
        public const string NovaCreditStatus = "nova_credit_status";

        /// <summary>Whether the Nova credit status request completed successfully.</summary>
        public const string NovaCreditStatusWasFetched = "nova_credit_status_was_fetched";

        /// <summary>
        /// Result of the billing preflight gate, expressed as the billing action the
        /// user cleared (or would need to take): allow, manage_billing,
        /// partner_permission, entitlement, subscription, dictionary_limits, or usage_allowance.
        /// </summary>
        public const string NovaCreditGateDecision = "nova_credit_gate_decision";

        /// <summary>Billing system the gate evaluated: nova, paid_editor_license, updates_monthly_usage, or unknown.</summary>
        public const string NovaCreditSystem = "nova_credit_system";

        /// <summary>
        /// Whether the billing status request completed successfully.
        /// </summary>
        public const string NovaBillingDecisionWasFetched = "nova_billing_decision_was_fetched";

        /// <summary>Gate mode that produced the recorded decision: normal or bypass.</summary>
        public const string NovaCreditGateScope = "nova_credit_gate_scope";

        /// <summary>Media type for translation media settings analytics.</summary>
        public const string MediaTranslationSettingMediaType = "media_type";

        /// <summary>Whether a media translation setting was enabled.</summary>
        public const string MediaTranslationSettingIsEnabled = "is_enabled";

        /// <summary>Entry point for media translation settings analytics.</summary>
        public const string MediaTranslationSettingEntryPoint = "entry_point";
    }

    /// <summary>
    /// Stable values used by recurring Mixpanel contracts.
    /// </summary>
    public static class LocalizationAnalyticsPropertyValues
    {
        /// <summary>
        /// Values for the LayoutBulkActionOperation property; events for one bulk review are tied
        /// together by bulk_operation_id.
        /// </summary>
        public static class LayoutBulkActionOperation
        {
            /// <summary>
            /// Recorded when fit results are shown before being applied.
            /// </summary>
            public const string Preview = "preview";
            /// <summary>
            /// Recorded when the fit is committed, along with its applied and failed counts.
            /// </summary>
            public const string Apply = "apply";
            /// <summary>
            /// Recorded when a previewed or applied fit is undone.
            /// </summary>
            public const string Reset = "reset";
        }
    }
}
