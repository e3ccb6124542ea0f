namespace Zaldaren.Analytics
{
    /// <summary>
    /// Identifies where in the UI a text-to-speech generation was initiated,
    /// for use in text-to-speech analytics events.
    /// </summary>
    public static class AudioGenerationContext
    {
        /// <summary>
        /// Values are compared as exact strings in reports, so casing must stay as written.
        /// </summary>
        public const string Dialog = "Dialog";
        public const string AiTranslation = "AiTranslation";
        public const string HumanTranslationReview = "HumanTranslationReview";
        public const string Chat = "Chat";
    }
}
