/*
 * Message types for translation events. The empty ones signal an event by their type alone; the
 * others carry one value set in the constructor and exposed read-only.
 */
using System.Collections.Generic;
using System.Globalization;
using Zaldaren.Translation;

namespace Zaldaren.Globalization.Translation
{
    public static class Messages
    {
        public sealed class DisplayLanguageUpdated
        {
        }

        public sealed class LanguagesChanged
        {
        }
        
        /// <summary>
        /// Stores the reference passed in as is; a null argument is kept without any check.
        /// </summary>
        public sealed class TranslationChanged
        {
            public ILocalizedString LocalizedString { get;}

            public TranslationChanged(ILocalizedString localizedString)
            {
                LocalizedString = localizedString;
            }
        }
        
        /// <summary>
        /// Keeps the caller's list object itself, so later changes made by the caller show through
        /// Cultures.
        /// </summary>
        public sealed class RequestLanguageTranslation
        {
            public IList<CultureInfo> Cultures { get;}

            public RequestLanguageTranslation(IList<CultureInfo> cultures)
            {
                Cultures = cultures;
            }
        }
        
        public  sealed class PendingChangesRequested
        {
        }

        /// <summary>Review change requests were applied to the project's translations.</summary>
        public sealed class ChangesApplied
        {
        }
        
        public sealed class GlossaryMetaChanged
        {
            public GlossaryMetaChanged(GlossaryMeta glossaryMeta)
            {
                GlossaryMeta = glossaryMeta;
            }

            public GlossaryMeta GlossaryMeta { get; }
        }
    }
}
