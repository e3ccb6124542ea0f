using System.ComponentModel;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Events that interest us in the Desktop App
    /// </summary>
    public enum EngagementAction
    {
        
        #region Action Names (matching website)
        /// <summary>
        /// When a Translation is initialized
        /// </summary>
        [Description("translation_initialized")]
        TranslationInitialized,

        /// <summary>
        /// When a Translation is completed
        /// </summary>
        [Description("translation_completed")]
        TranslationComplete,

        /// <summary>
        /// When a Translation is completed due to a PLG project
        /// </summary>
        [Description("plg_translation_completed")]
        PlgTranslationComplete,

        /// <summary>
        /// When user runs into credit limit
        /// </summary>
        [Description("credit_limit")]
        CreditLimit,

        /// <summary>
        /// When user translation sync changes are sent to Review
        /// </summary>
        [Description("translations_updated")]
        TranslationsUpdated,

        /// <summary>
        /// When user imports web validations
        /// </summary>
        [Description("validations_imported")]
        ValidationsImported,

        /// <summary>
        /// When user imports web validations due to a PLG project
        /// </summary>
        [Description("plg_validations_imported")]
        PlgValidationsImported,

        /// <summary>
        /// When publish dialog is open for an MLP
        /// </summary>
        [Description("publish_dialog_open_mlp")]
        PublishDialogOpenMlp,

        /// <summary>
        /// When an MLP is published to Review
        /// </summary>
        [Description("mlp_published_to_review")]
        MlpPublishedToReview,

        /// <summary>
        /// When the user exports an Xliff
        /// </summary>
        [Description("xliff_exported")]
        XliffExported,

        /// <summary>
        /// When the uses imports an Xliff
        /// </summary>
        [Description("xliff_imported")]
        XliffImported,
        
        /// <summary>
        /// When the user exports a Word Doc
        /// </summary>
        [Description("word_exported")]
        WordExported,

        /// <summary>
        /// When the user imports a Word Doc
        /// </summary>
        [Description("word_imported")]
        WordImported,

        /// <summary>
        /// When a user downloads the demo onboarding project
        /// </summary>
        [Description("localization_demo_downloaded")]
        LocalizationDemoDownloaded,

        #endregion
    }
}
