/*
 * Declares avatar media that is itself language media and also holds translated language media
 * keyed by string. Every lookup takes the wanted ILanguage together with an ILanguages set, so
 * callers need both at hand.
 */
using System.Collections.Generic;
using Zaldaren.Translation;

namespace Zaldaren.Design.Ai.Avatars
{
    public interface IAiAvatarMedia : IAiAvatarLanguageMedia
    {
        string CharacterId { get; set; }
        string ImageEditPrompt { get; set;}
        string FilenameSlug { get; set; }
        Zaldaren.Design.Localization.Properties.LocalizedString LocalizedTranscript { get; }
        /// <summary>
        /// Read-only to callers; of this interface's members, only GetOrCreateLanguageMedia and
        /// RemoveLanguageMedia change language entries.
        /// </summary>
        IReadOnlyDictionary<string, IAiAvatarLanguageMedia> TranslatedLanguageMedia { get; }
        IAiAvatarLanguageMedia GetLanguageMedia(ILanguage language, ILanguages languages);
        IAiAvatarLanguageMedia GetEffectiveLanguageMedia(ILanguage language, ILanguages languages);
        IAiAvatarLanguageMedia GetOrCreateLanguageMedia(ILanguage language, ILanguages languages);
        void RemoveLanguageMedia(ILanguage language, ILanguages languages);
        IEnumerable<ILanguage> GetRecordedLanguages(ILanguages languages);
        bool IsDisplayedLanguageAffected(ILanguage language, ILanguages languages);
    }

    public interface IAiAvatarVideoMedia
    {
        string Url { get; set; }
        string Thumbnail { get; set; }
    }
}
