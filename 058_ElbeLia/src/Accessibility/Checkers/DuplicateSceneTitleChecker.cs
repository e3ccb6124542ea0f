/*
 * Reports scenes whose non-empty name is shared with another scene that has a table-of-contents
 * entry. A name lookup of the project's scenes is cached per checked scene until Reset is called.
 * Question bank scenes are skipped, and a project with at most one scene produces no issue.
 */
using MessagePack;
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.ProjectVisitor;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Accessibility.Checkers;

/// <summary>
/// Checks for duplicate scene titles
/// </summary>
internal sealed class DuplicateSceneTitleChecker : ICachingAccessibilityChecker
{
    public string ShortName => "duplicate-scene-title";

    /// <summary>
    /// Keyed by the scene being checked, so each scene builds its own lookup on first use; a cached
    /// lookup keeps the names it saw until Reset clears it.
    /// </summary>
    private readonly Dictionary<IScene, ILookup<string, IScene>> cache = [];

    public void Reset()
    {
        this.cache.Clear();
    }

    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        if (item is not IScene scene
            || scene is ElbeLia.Quiz.IQuestionBankScene)
        {
            return null;
        }

        var project = scene.Project;

        // With zero or one scene no duplicate is possible. UnsuppressIssue is called for this code
        // on the first scene, when one exists and is an IIssueProvider, and null is returned.
        if (project.Scenes.Count <= 1)
        {
            (project.Scenes.FirstOrDefault() as IIssueProvider)?.IssueData.UnsuppressIssue(IssueCode.A11yIssueDuplicateSceneTitle);

            return null;
        }

        if (!this.cache.TryGetValue(scene, out var sceneLookup))
        {
            // Only named scenes that have a table-of-contents entry are grouped, keyed by Name.
            sceneLookup = project.Scenes
                .Where(sc => !sc.NameIsEmpty && sc.Project?.TableOfContents?.GetEntry(sc) is not null)
                .ToLookup(static sc => sc.Name);

            this.cache[scene] = sceneLookup;
        }

        // Example: table-of-contents scenes "Intro", "Intro" and "End" give the "Intro" group a
        // count of 2, so both Intro scenes fail and End passes. A scene with no entry always
        // passes.
        var duplicateSceneTitle = !scene.NameIsEmpty
            && scene.Project?.TableOfContents?.GetEntry(scene) != null
            && sceneLookup[scene.Name].Count() > 1;

        return new AccessibilityIssue(
            shortName: ShortName,
            severity: IssueSeverity.Message,
            description: Zaldaren.Design.Properties.Resources.A11yIssueDuplicateSceneTitleDescription,
            details: Zaldaren.Design.Properties.Resources.A11yIssueDuplicateSceneTitleExplanation,
            code: IssueCode.A11yIssueDuplicateSceneTitle,
            passed: !duplicateSceneTitle,
            item);
    }
}
