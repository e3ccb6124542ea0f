namespace Zaldaren.Windows.Forms.Publishing
{
    /// <summary>
    /// Result of the check made before publishing; only Proceed keeps each target's current
    /// language choices.
    /// </summary>
    public enum PublishGateDecision
    {
        /// <summary>
        ///     The gate passed; continue with the targets' existing language selections.
        /// </summary>
        Proceed,

        /// <summary>
        ///     The author cancelled; do not publish.
        /// </summary>
        Cancel,

        /// <summary>
        ///     The author elected to publish the base language only.
        /// </summary>
        PublishSourceLanguageOnly
    }
}
