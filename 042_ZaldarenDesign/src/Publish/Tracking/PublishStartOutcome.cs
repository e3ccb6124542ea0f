namespace Zaldaren.Design.Publish.Tracking
{
    /// <summary>
    /// The outcome of the checks made before publishing.
    /// </summary>
    public enum PublishStartOutcome
    {
        Proceed,
        OutOfCredits,
        GeneralError,
        ConnectionError,
        /// <summary>
        /// The project's current source content has to be uploaded before publishing can proceed.
        /// </summary>
        BackfillSourceRequired
    }
}
