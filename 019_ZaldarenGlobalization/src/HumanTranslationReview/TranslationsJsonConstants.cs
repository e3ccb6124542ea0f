/*
 * Holds the string keys for the parent sections and object types that organize translations in
 * JSON resource files; the keys are camelCase, and JSON is matched on these values, not on the
 * constant names.
 */
namespace Zaldaren.Globalization.HumanTranslationReview
{
    /// <summary>
    /// Provides constant values representing standard parent element names used for organizing translations in JSON
    /// resource files.
    /// </summary>
    public class TranslationsJsonConstants
    {
        #region Constants

        // Common
        public const string CourseParent = "course";
        public const string MenuParent = "menu";
        public const string ProjectParent = "project";
        public const string TopBarParent = "topBar";
        public const string ResourcesParent = "resources";
        public const string GlossaryParent = "glossary";
        public const string VariablesParent = "variables";
        /// <summary>
        /// The value is "links", not the constant's name.
        /// </summary>
        public const string FrameLinksParent = "links";
        /// <summary>
        /// The value "media" differs from the constant's name, so code matching JSON keys must use
        /// the value.
        /// </summary>
        public const string AssetsParent = "media";
        /// <summary>
        /// Unlike the other keys, this value starts with a capital letter.
        /// </summary>
        public const string Unknown = "Unknown";

        // Object Types
        public const string SceneType = "scene";
        public const string SlideType = "slide";
        public const string QuestionBankType = "questionBank";
        public const string QuestionType = "question";
        /// <summary>
        /// The value is "layer", not "slideLayer".
        /// </summary>
        public const string SlideLayerType = "layer";
        public const string AltTextType = "altText";
        public const string NoteType = "note";
        public const string CaptionCuePointType = "caption";
        public const string LogoAltText = "logoAltText";
        public const string TableCellType = "tableCell";
        public const string TtsScriptType = "script";
        public const string VideoTranscript = "videoTranscript";

        #endregion Constants
    }
}
