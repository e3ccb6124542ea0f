namespace Zaldaren.Globalization
{
    /// <summary>
    /// A displayed translation node whose section header is left out of the exported document and
    /// not looked for on import.
    /// </summary>
    public interface ISuppressedDisplayedTranslationNode : IDisplayedTranslationNode
    {
    }
}
