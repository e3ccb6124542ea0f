namespace Zaldaren.Globalization
{
    /// <summary>
    /// The destination that units are gathered for: XLIFF, Word, AI, HTML, or review.
    /// </summary>
    public enum TranslationTarget
    {
        Xliff,
        Word,
        Ai,
        Html,
        Review
    }
}
