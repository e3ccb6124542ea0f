/*
 * Warns when a video is set to play automatically. Action subframes and marker videos are
 * excluded, and other nodes must be Video instances that pass the secondary shape filter.
 */
using Enums = Zaldaren.Enums;
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.ProjectVisitor;
using ElbeLia.SubFrame;
using Serilog;

namespace ElbeLia.Accessibility.Checkers;

internal sealed class VideoSetToAutoplayChecker : IAccessibilityChecker
{
    private readonly ILogger logger;

    public string ShortName => "video-set-to-autoplay";

    public VideoSetToAutoplayChecker(ILogger logger)
    {
        this.logger = logger;
    }

    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        // These types are ruled out before the Video test, so they never produce this issue.
        if (item is ActionSubFrame or MarkerVideo)
        {
            return null;
        }

        // Only the secondary filter runs, so the shape-kind and default-state rules of
        // ShouldCreateIssueForIShape do not apply to videos.
        if (item is Video video && ShapeCheckerHelpers.SecondaryCheckForShouldCreateIssueForIShape(video, logger))
        {
            return new AccessibilityIssue(
                ShortName,
                IssueSeverity.Warning,
                Zaldaren.Design.Properties.Resources.A11yIssueVideoSetToAutoplayDescription,
                Zaldaren.Design.Properties.Resources.A11yIssueVideoSetToAutoplayExplanation,
                IssueCode.A11yIssueVideoSetToAutoplay,
                video.IsWebObject || video.Play != Enums.PlayMovie.Automatically,
                item);
        }

        return null;
    }
}
