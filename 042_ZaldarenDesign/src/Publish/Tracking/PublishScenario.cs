namespace Zaldaren.Design.Publish.Tracking
{
    public enum PublishScenario
    {
        /// <summary>
        /// Non-translation output profile (no language codes selected).
        /// </summary>
        NonTranslation,
        /// <summary>
        /// Translation output profile with exactly one distinct language selected.
        /// </summary>
        SingleTranslated,
        /// <summary>
        /// Translation output profile with several languages selected.
        /// </summary>
        MultiLanguage
    }
}
