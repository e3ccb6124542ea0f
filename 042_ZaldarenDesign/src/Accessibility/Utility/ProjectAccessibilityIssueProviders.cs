using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.ProjectVisitor;

namespace Zaldaren.Design.Accessibility.Utility;

/// <summary>
/// The accessibility checks of a project, item by item: the project's own checks, then for each
/// scene its checks, for each of its slides that takes part in accessibility checks the slide's
/// checks and those of its shapes (the standard shape checks, plus the video, text, marker, 360°
/// marker and captions checks for the shapes of those kinds).
/// </summary>
public static class ProjectAccessibilityIssueProviders
{
    public static IEnumerable<IAccessibilityIssueProvider> GetAccessibilityIssueProviders(this IProject project)
    {
        if (project == null)
        {
            yield break;
        }

        yield return Provider(project, AccessibilityCheckers.ProjectCheckers.StandardProjectCheckers
            .Concat(AccessibilityCheckers.ProjectCheckers.BackgroundAudioProjectCheckers));

        var duplicateSceneChecker = AccessibilityCheckers.ProjectCheckers.GetDuplicateSceneChecker(project);
        foreach (var scene in project.Scenes)
        {
            yield return Provider(scene, AccessibilityCheckers.SceneCheckers.StandardSceneCheckers.Append(duplicateSceneChecker));

            var duplicateSlideChecker = AccessibilityCheckers.SceneCheckers.GetDuplicateSlideTitleChecker(scene);
            foreach (var slide in scene.Slides.Where(slide => slide.ShouldIncludeInAccessibilityChecks))
            {
                yield return Provider(slide, AccessibilityCheckers.SlideCheckers.StandardSlideCheckers.Append(duplicateSlideChecker));

                foreach (var shape in slide.GetShapes())
                {
                    foreach (var provider in GetShapeProviders(shape))
                    {
                        yield return provider;
                    }
                }
            }
        }
    }

    private static IEnumerable<IAccessibilityIssueProvider> GetShapeProviders(IShape shape)
    {
        yield return Provider(shape, AccessibilityCheckers.ShapeCheckers.StandardShapeCheckers);
        if (shape is IVideoShape video)
        {
            yield return Provider(video, AccessibilityCheckers.ShapeCheckers.StandardVideoCheckers);
        }
        if (shape is TextBoxBase textBox)
        {
            yield return Provider(textBox, AccessibilityCheckers.ShapeCheckers.StandardTextBoxCheckers);
        }
        if (shape is IMarkerShape marker)
        {
            yield return Provider(marker, AccessibilityCheckers.ShapeCheckers.StandardMarkerCheckers);
        }
        if (shape is IThreeSixtyDegreeMediaMarker mediaMarker)
        {
            yield return Provider(mediaMarker, AccessibilityCheckers.ShapeCheckers.AltTextThreeSixtyMediaMarkerCheckers);
        }
        else
        {
            if (shape is IClosedCaptionedVideo captionedVideo)
            {
                yield return Provider(captionedVideo, AccessibilityCheckers.ShapeCheckers.GetStandardCaptionShapeCheckers<IClosedCaptionedVideo>());
            }
            if (shape is IClosedCaptionedAudio captionedAudio)
            {
                yield return Provider(captionedAudio, AccessibilityCheckers.ShapeCheckers.GetStandardCaptionShapeCheckers<IClosedCaptionedAudio>());
            }
        }
    }

    private static IAccessibilityIssueProvider Provider<TItem>(TItem item, IEnumerable<AccessibilityChecker<TItem>> checkers) =>
        new AccessibilityCheckerIssueProvider<TItem>(item, checkers, (metadata, checkedItem) =>
            new AccessibilityIssue(metadata.ShortName, metadata.Severity, metadata.Description, metadata.Details,
                metadata.Code, metadata.Passed, checkedItem as IProjectNode));

    /// <summary>
    /// The accessibility provider as one of the error list's issue providers.
    /// </summary>
    public static IIssueProvider ToIssueProvider(this IAccessibilityIssueProvider provider) =>
        new AccessibilityIssueProviderAdapter(provider);

    private sealed class AccessibilityIssueProviderAdapter(IAccessibilityIssueProvider provider) : IIssueProvider
    {
        /// <summary>
        /// The issues keep their suppressions on their own items, not on the provider.
        /// </summary>
        public IssueData IssueData => null;

        public IEnumerable<IPotentialIssue> GetIssues(CancellationToken cancellationToken) =>
            provider.GetAccessibilityIssues(cancellationToken);
    }
}
