using Zaldaren.Translation;

namespace ElbeLia.Localization
{
    /// <summary>
    /// One target language of a source language in the downloaded language pairs
    /// ("targetLangsIndexedBySourceLang"), read from JSON by name.
    /// </summary>
    public sealed class TranslatableLanguage : ITranslatableLanguage
    {
        public string Code { get; set; }

        public bool SupportsFormality { get; set; }

        public bool SupportsGlossary { get; set; }

        public bool IsRightToLeft { get; set; }

        public string Provider { get; set; }

        /// <summary>
        /// An experimental language is offered only while the experimental-languages test
        /// switch is on.
        /// </summary>
        public bool IsExperimental { get; set; }
    }
}
