/*
 * Extension methods that answer project-wide questions. They check whether messages may be
 * dispatched under AI content staging isolation, whether any trigger seeks a timeline or any scene
 * slide holds a 360-degree image, and whether a translated language is showing. They also pick the
 * publish scenario, which checks for a multi-language project before asking
 * SingleTranslatedLanguageTag.
 */
using Zaldaren.Configuration;
using System.Linq;
using Zaldaren.Design.Publish.Tracking;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design;

public static class ProjectExtensions
{
    /// <summary>
    /// Returns <c>true</c> when the project's file does NOT identify as an AI
    /// content staging project, OR when staging-project isolation is disabled
    /// via <see cref="Zaldaren.Configuration.Features.AiContentStagingProjectEventIsolation"/>.
    /// Otherwise returns <see cref="IProjectFile.CanRaiseEvents"/>.
    /// </summary>
    public static bool ShouldDispatchProjectMessagesForAiContentStagingIsolation(this IProject? project)
    {
        if (!Configuration.Features.AiContentStagingProjectEventIsolation.IsAvailable())
        {
            return true;
        }

        // A null project or file is treated like a non-staging project, so messages are
        // dispatched.
        IProjectFile? file = project?.ProjectFile;
        if (file == null || !file.IsAiContentStagingProjectFile)
        {
            return true;
        }

        return file.CanRaiseEvents;
    }
    
    public static bool HasSeekTimelineTriggers(this IProject project)
    {
        return project.GetAllTriggers().Any(trigger => trigger.Data.Action == Zaldaren.Design.Triggers.Action.SeekTimeline);
    }
    
    public static bool HasThreeSixtyDegreeImage(this IProject project)
    {
        // Only the slides of the project's scenes are searched.
        return project.GetAllScenes().Any(scene => scene.GetSlides().Any(slide => slide.Shapes.Any(shape => shape is IThreeSixtyDegreeImageShape)));
    }

    public static bool IsDisplayingTranslatedLanguage(this IProject project)
    {
        // A null project or null Languages yields false, because the nullable comparisons then
        // fail.
        return project?.IsMultiLanguageProject == true && project.Languages?.IsDisplayingPrimaryLanguage() == false;
    }

    internal static PublishScenario DetectPublishScenario(this IProject project)
    {
        if (project.IsMultiLanguageProject)
        {
            return PublishScenario.MultiLanguage;
        }

        // Reached only for projects that are not multi-language, so a multi-language project
        // always reports MultiLanguage.
        if (project.SingleTranslatedLanguageTag() != null)
        {
            return PublishScenario.SingleTranslated;
        }

        return PublishScenario.NonTranslation;
    }

    internal static string? SingleTranslatedLanguageTag(this IProject project)
    {
        if (project.IsMultiLanguageProject || !project.IsTranslated || project.TranslationMemoryReportIds.Count == 0)
        {
            return null;
        }

        // The tag falls back from the explicit primary language to the first listed language, then
        // to the translation target code. An empty result is returned as null, so callers see
        // either null or a non-empty tag.
        string? tag = project.Languages.ExplicitPrimaryLanguage?.Name
            ?? project.Languages.FirstOrDefault()?.Name
            ?? project.TranslationTargetLanguageCode;
        if (!string.IsNullOrEmpty(tag))
        {
            return tag;
        }

        return null;
    }
}
