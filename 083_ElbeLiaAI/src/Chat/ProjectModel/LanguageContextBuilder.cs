/*
 * Exposes the project's languages for language conditions. Build returns them only when the
 * localization feature is available and the project has more than one language; otherwise it
 * returns an empty array. TryGetLanguageByName finds a language by its exact name.
 */
using System;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Translation;

namespace ElbeLia.AI.Chat.ProjectModel
{
    internal static class LanguageContextBuilder
    {
        internal static LanguageContextModel[] Build(IProject project)
        {
            if (!IsLanguageConditionAvailable(project))
            {
                return Array.Empty<LanguageContextModel>();
            }

            return project.Languages
                .Select(language => new LanguageContextModel
                {
                    Name = language.Name,
                    DisplayNativeName = language.DisplayNativeName
                })
                .ToArray();
        }

        internal static bool IsLanguageConditionAvailable(IProject project)
        {
            // A null project, a null language list or a single language all count as unavailable,
            // so a project with one language gets an empty list.
            return Features.Localization.IsAvailable(false)
                && project?.Languages != null
                && project.Languages.Count > 1;
        }

        internal static bool TryGetLanguageByName(IProject project, string languageName, out ILanguage? language)
        {
            language = null;
            // A blank name or a missing language list returns false and leaves language null.
            if (string.IsNullOrWhiteSpace(languageName) || project?.Languages == null)
            {
                return false;
            }

            // The comparison is ordinal, so a name that differs only in letter case does not
            // match.
            language = project.Languages.FirstOrDefault(l => string.Equals(l.Name, languageName, StringComparison.Ordinal));
            return language != null;
        }
    }
}
