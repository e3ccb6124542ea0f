/*
 * Reports an error when a 360-degree media marker's alt text exceeds 150 characters. Only marker
 * nodes are considered, and markers without video or image clear the suppression for this code and
 * produce no issue. Video alt text is read when present, otherwise image alt text.
 */
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.ProjectVisitor;
using Serilog;
using Serilog.Events;

namespace ElbeLia.Accessibility.Checkers;

internal sealed class ThreeSixtyMediaMarkerAltTextTooLongChecker : IAccessibilityChecker
{
    private readonly ILogger logger;

    public string ShortName => "alt-text-too-long";

    public ThreeSixtyMediaMarkerAltTextTooLongChecker(ILogger logger)
    {
        this.logger = logger;
    }

    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        if (item is not IThreeSixtyDegreeMediaMarker marker)
        {
            return null;
        }

        if (!marker.HasVideo && !marker.HasImage)
        {
            logger.Verbose("Marker {marker} has no media", marker);
            // Clearing the suppression means a marker that later gains media starts with this
            // issue unsuppressed.
            marker.IssueData.UnsuppressIssue(IssueCode.A11yIssueAltTextTooLong);
            return null;
        }

        logger.Verbose("Processing marker {marker}", marker);

        // When a marker has both video and image, only the video alt text is measured.
        string? altText = marker.HasVideo
            ? marker.VideoAsset.AltText
            : marker.ImageAsset.AltText;

        // Null alt text counts as length 0 and passes; 150 characters pass and 151 fail.
        bool passed = (altText?.Length ?? 0) <= 150;

        return new AccessibilityIssue(
            ShortName,
            IssueSeverity.Error,
            Zaldaren.Design.Properties.Resources.A11yIssueAltTextTooLongDescription,
            Zaldaren.Design.Properties.Resources.A11yIssueAltTextTooLongExplanation,
            IssueCode.A11yIssueAltTextTooLong,
            passed,
            item);
    }
}
