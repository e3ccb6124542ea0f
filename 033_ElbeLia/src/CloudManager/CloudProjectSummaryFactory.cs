using System.Linq;
using Zaldaren.ThreeSixty.Model.CloudManager;

namespace ElbeLia.CloudManager;

/// <summary>
/// Builds the cloud service's summary of a project being uploaded, from the project this editor
/// has loaded rather than the file on disk, so it describes the save it prepares for.
/// </summary>
internal static class CloudProjectSummaryFactory
{
    public static CloudProjectSummary Create(Zaldaren.Design.IProject project)
    {
        // The source language is only given for a multi-language project with an explicit
        // primary language.
        var primaryLanguage = project.IsMultiLanguageProject
            ? project.Languages?.ExplicitPrimaryLanguage
            : null;

        return new CloudProjectSummary
        {
            SceneCount = project.Scenes.Count, SlideCount = project.Scenes.Sum(scene => scene.Slides.Count),

            SourceLanguage = primaryLanguage?.Name,

            TranslatedLanguages = primaryLanguage is null
                ? []
                : project.Languages
                    .Where(language => !language.Equals(primaryLanguage))
                    .Select(language => language.Name)
                    .ToList()
        };
    }
}
