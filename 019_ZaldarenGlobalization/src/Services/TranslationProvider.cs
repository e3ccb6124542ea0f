namespace Zaldaren.Services
{
    /// <summary>
    /// The kinds of translation file that the Word exporters write; an export records the kind's
    /// name as the project's translation version.
    /// </summary>
    public static class TranslationProvider
    {
        public enum TranslationTypes
        {
            LegacyWord,
            OpenXmlWord
        }
    }
}
