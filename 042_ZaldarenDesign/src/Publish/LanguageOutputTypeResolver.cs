/*
 * Chooses how a publish lays out its language folders, based on the project and the selected
 * languages. Review publishes, single-language choices and previews collapse to a flat or
 * single-folder layout; only a choice of two or more languages keeps the requested type. The flat
 * single-language layout depends on a feature flag and on the unified player type.
 */
using System.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Design.Publish.Player;

namespace Zaldaren.Design.Publish
{
    internal static class LanguageOutputTypeResolver
    {
        public static LanguageOutputType ForPublish(IProject project, IList<ILanguage> languages, LanguageOutputType requested, bool isReviewPublish)
        {
            // A null or empty language list gives NonLocalized, whatever was requested.
            if (languages == null || languages.Count <= 0)
            {
                // no languages chosen
                return LanguageOutputType.NonLocalized;
            }

            if (isReviewPublish)
            {
                // always publish "flat" for review
                if (!project.IsMultiLanguageProject)
                {
                    return ForSingleLanguage(project);
                }

                return LanguageOutputType.NonLocalizedNoMultilingualFolder;
            }

            if (languages.Count == 1)
            {
                // only a chosen language publish
                // is localized if it's not the primary language
                if (languages[0].Equals(project.Languages.PrimaryLanguage))
                {
                    return ForSingleLanguage(project);
                }

                return LanguageOutputType.SingleLanguageFolder;
            }

            // multiple languages chosen
            return requested;
        }

        public static LanguageOutputType ForPreview(IProject project)
        {
            if (!project.IsMultiLanguageProject)
            {
                return ForSingleLanguage(project);
            }

            // multiple language projects must publish enabled languages
            return LanguageOutputType.SingleLanguageFolder;
        }

        public static LanguageOutputType ForStagePreview(IProject project)
        {
            return ForSingleLanguage(project);
        }

        private static LanguageOutputType ForSingleLanguage(IProject project)
        {
            // The combined layout needs both the feature flag and a "unified" player type. The
            // project must also implement IPlayerDataProvider, because a failed as cast gives null
            // here.
            if (Features.DefaultModernPlayerToCombinedIntoOneFolder.IsAvailable() &&
                (project as IPlayerDataProvider).PlayerData.PlayerType == "unified")
            {
                return LanguageOutputType.NonLocalizedNoMultilingualFolder;
            }

            return LanguageOutputType.NonLocalized;
        }
    }
}
