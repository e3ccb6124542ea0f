namespace Zaldaren.Globalization
{
    /// <summary>
    /// A hyperlink of a unit's text as it stands in a Word translation document.
    /// </summary>
    public sealed class WordHyperLink
    {
    }
}
