/*
 * Decides which languages a publish may offer, passing the given list through unchanged unless
 * translation publishing is unavailable.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Translation;
using System.Collections.Generic;

namespace ElbeLia.Publish
{
    internal static class PublishLanguageFilter
    {
        public static IList<ILanguage> FilterForPlg(IList<ILanguage> languages)
        {
            if (Features.LocalizationCanPublishTranslations.IsAvailable() ||
                !ProjectProvider.Current.IsMultiLanguageProject)
            {
                return languages;
            }
            // A multi-language project without translation publishing keeps only its primary
            // language, in a new one-item list.
            return new List<ILanguage> { ProjectProvider.Current.Languages.PrimaryLanguage };
        }
    }
}
