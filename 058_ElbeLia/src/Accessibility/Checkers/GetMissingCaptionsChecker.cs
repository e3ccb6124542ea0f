/*
 * Reports a message-level issue for videos, sounds and 360-degree media markers that lack closed
 * captions, skipping action subframes. Videos and sounds take their result from Item2 of the tuple
 * returned by GetClosedCaptionsAssetForDisplayLanguage. Markers compare their audio and video
 * caption GUIDs against Guid.Empty. Nodes of other types get null.
 */
using System;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.ProjectVisitor;
using Serilog;

namespace ElbeLia.Accessibility.Checkers;

/// <summary>
/// Checks for missing closed captions.
/// </summary>
internal sealed class GetMissingCaptionsChecker(ILogger logger) : IAccessibilityChecker
{
    public string ShortName => "missing-captions";

    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        if (item is SubFrame.ActionSubFrame)
        {
            return null;
        }

        // Web-object videos and videos that the shared secondary check rejects fall through to the
        // later type tests and end with null.
        if (item is Video video
            && !video.IsWebObject
            && video.SecondaryCheckForShouldCreateIssueForIShape(logger))
        {
            return new AccessibilityIssue(
                shortName: ShortName,
                severity: IssueSeverity.Message,
                description: Zaldaren.Design.Properties.Resources.A11yIssueMissingCaptionsDescription,
                details: Zaldaren.Design.Properties.Resources.A11yIssueMissingCaptionsExplanation,
                code: IssueCode.A11yIssueMissingCaptions,
                passed: video.GetClosedCaptionsAssetForDisplayLanguage().Item2,
                item);
        }

        // Unlike videos, sounds have no web-object exclusion.
        if (item is Sound sound
            && sound.SecondaryCheckForShouldCreateIssueForIShape(logger))
        {
            return new AccessibilityIssue(
                shortName: ShortName,
                severity: IssueSeverity.Message,
                description: Zaldaren.Design.Properties.Resources.A11yIssueMissingCaptionsDescription,
                details: Zaldaren.Design.Properties.Resources.A11yIssueMissingCaptionsExplanation,
                code: IssueCode.A11yIssueMissingCaptions,
                passed: sound.GetClosedCaptionsAssetForDisplayLanguage().Item2,
                item);
        }

        if (item is IThreeSixtyDegreeMediaMarker marker)
        {
            if (marker.HasAudio || marker.HasVideo)
            {
                // Each media kind the marker has needs a non-empty caption GUID. Example: audio
                // only with a caption GUID passes. Audio and video where only the audio has a GUID
                // fails.
                return new AccessibilityIssue(
                    shortName: ShortName,
                    severity: IssueSeverity.Message,
                    description: Zaldaren.Design.Properties.Resources.A11yIssueMissingCaptionsDescription,
                    details: Zaldaren.Design.Properties.Resources.A11yIssueMissingCaptionsExplanation,
                    code: IssueCode.A11yIssueMissingCaptions,
                    passed:
                        (!marker.HasAudio || marker.AudioClosedCaptionsGuid != Guid.Empty)
                        && (!marker.HasVideo || marker.VideoClosedCaptionsGuid != Guid.Empty),
                    item);

            }
            else
            {
                // A marker with no audio or video gets no issue. UnsuppressIssue is called for
                // this code before returning null.
                marker.IssueData.UnsuppressIssue(IssueCode.A11yIssueMissingCaptions);
            }
        }

        return null;
    }
}
