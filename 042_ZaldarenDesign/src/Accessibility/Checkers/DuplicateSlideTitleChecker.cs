/*
 * Reports an error when a slide shares its name with another named slide in the same scene that
 * also has a table of contents entry. Name lookups for each scene are built on first use and
 * reused until Reset clears them, so later renames are not seen before a reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using Zaldaren.ProjectVisitor;
using Serilog;
using JetBrains.Annotations;

namespace Zaldaren.Design.Accessibility.Checkers;

using Resources = Zaldaren.Design.Properties.Resources;
[UsedImplicitly]
internal sealed class DuplicateSlideTitleChecker(ILogger logger) : ICachingAccessibilityChecker
{
    public string ShortName => "duplicate-slide-title";

    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        if (item is not ISlide slide || slide is IBaseLayout)
        {
            return null;
        }

        var scene = slide.Scene;
        if (scene is null)
        {
            logger.Error("Scene is null in Duplicate Slide Title Checker. Slide type is {type}. Slide is {slide}", item.GetType(), slide);
            throw new InvalidOperationException($"Scene is null in Duplicate Slide Title Checker. Slide type is {item.GetType()}");
        }

        // With one slide or none nothing can clash, so the duplicate code is unsuppressed on that
        // slide and no issue is returned.
        if (scene.Slides.Count <= 1)
        {
            scene.Slides.FirstOrDefault()?.IssueData.UnsuppressIssue(IssueCode.A11yIssueDuplicateSlideTitle);

            return null;
        }

        if (!_cache.TryGetValue(scene, out var visibleRecorded))
        {
            // Only named slides with a table of contents entry are grouped; for example, two such
            // slides named "Intro" make that group's count 2.
            visibleRecorded = scene.Slides
                .Where(s => !s.NameIsEmpty && s.Project?.TableOfContents?.GetEntry(s) is not null)
                .ToLookup(s => s.Name);

            _cache[scene] = visibleRecorded;
        }

        // The slide itself must pass the same filter, so an unlisted slide that shares a listed
        // slide's name is not flagged.
        var isIssue = !slide.NameIsEmpty && 
                      slide.Project?.TableOfContents?.GetEntry(slide) != null &&
                      visibleRecorded[slide.Name].Count() > 1;

        return new AccessibilityIssue(
            ShortName,
            IssueSeverity.Error,
            Resources.A11yIssueDuplicateSlideTitleDescription,
            Resources.A11yIssueDuplicateSlideTitleExplanation,
            IssueCode.A11yIssueDuplicateSlideTitle,
            !isIssue,
            item);
    }

    private readonly Dictionary<IScene, ILookup<string, ISlide>> _cache = new();

    public void Reset()
    {
        _cache.Clear();
    }
}
