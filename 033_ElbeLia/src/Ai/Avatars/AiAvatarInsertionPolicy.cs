using Zaldaren.Design;


namespace ElbeLia.Ai.Avatars;

// AI avatar insertion policy: shape-insertion policy for AI avatar generation, declining
// creation when a multilanguage project is not displaying its primary language.
static class AiAvatarInsertionPolicy
{
    public static bool CanInsertNewAvatar(IProjectBase? project)
    {
        // A null project never allows insertion; a single-language project always does, and a
        // multilanguage one only while its primary language is displayed.
        if (project == null) return false;
        return project.IsMultiLanguageProject
            ? project.Languages?.IsDisplayingPrimaryLanguage() == true
            : true;
    }
}
