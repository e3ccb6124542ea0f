/*
 * Supplies the language pairs available for video dubbing. They are fetched once through a media
 * translator built from container-resolved services and cached in a static field.
 * GetSupportedLanguagesForSource finds the pair whose source tag matches the language name,
 * ignoring case, and returns its target tags as Language objects.
 */
using Zaldaren.Configuration;
using Zaldaren.Threading;
using Zaldaren.Translation;
using Autofac;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Zaldaren.Globalization.Translation
{
    public static class VideoDubbingSupportedLanguages
    {
        /// <summary>
        /// Only a non-null result is effectively cached; a null fetch result makes the next call
        /// fetch again.
        /// </summary>
        static MediaVideoSupportedLanguages cachedSupportedLanguages;

        public static MediaVideoSupportedLanguages GetSupportedLanguages()
        {
            if (cachedSupportedLanguages == null)
            {
                var translator = ContainerFactoryBase.Container.Resolve<Zaldaren.ThreeSixty.Model.ITranslator>();
                var joinableTaskFactory = ContainerFactoryBase.Container.Resolve<Microsoft.VisualStudio.Threading.JoinableTaskFactory>();
                var translationContext = new TranslationContext();
                var mediaTranslator = new MediaTranslator(translationContext, translator);

                // JoinableTaskFactory.Run blocks until the async fetch completes while avoiding
                // the main-thread deadlock a plain blocking wait could cause.
                cachedSupportedLanguages = joinableTaskFactory.Run(async () =>
                {
                    return await mediaTranslator.GetVideoLanguagePairsAsync().ConfigureAwait(false);
                });
            }

            return cachedSupportedLanguages;
        }

        public static ILanguage[] GetSupportedLanguagesForSource(ILanguage language)
        {
            if (language == null)
                return Array.Empty<ILanguage>();

            // A null result or null pair list is treated as empty, which leads to an empty array.
            var languagePair = (GetSupportedLanguages()?.LanguagePairs ?? new List<MediaVideoLanguagePair>())
                .FirstOrDefault(languagePair =>
                    languagePair.SourceLanguageTag.EqualsIgnoreCase(language.Name));

            if (languagePair == null)
                return Array.Empty<ILanguage>();

            // If the matching pair's TargetLanguageTags is null, this returns null rather than an
            // empty array.
            return languagePair.TargetLanguageTags
                ?.Select<string, ILanguage>(tag => new Language(tag))
                .ToArray();
        }
    }
}
