/*
 * Reports a warning when AI-generated captions on a video, sound or 360-degree media marker still
 * need approval. Nothing is checked unless the AI assistant subscription feature is available, and
 * action subframes are skipped. For videos and sounds, the caption asset for the display language
 * is read. For markers, the captions of the audio or video asset are read. A node passes when it
 * has no AiCaptionsGenerationData or that data does not need approval, and any node of another
 * type gets null.
 */
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.ProjectVisitor;
using Serilog;

namespace ElbeLia.Accessibility.Checkers;

/// <summary>
/// Checks for captions that need approval.
/// </summary>
internal sealed class GetCaptionsNeedApprovalChecker(ILogger logger) : IAccessibilityChecker
{
    public string ShortName => "captions-need-approval";

    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        // The feature gate comes first, so without the subscription no node of any type gets this
        // issue.
        if (!Features.AiAssistantSubscription.IsAvailable())
        {
            return null;
        }

        if (item is SubFrame.ActionSubFrame)
        {
            return null;
        }

        // Web-object videos and videos that the secondary check rejects fall through to the later
        // type tests. GenerationData is read from Item1 of the returned tuple, and data that is
        // not AiCaptionsGenerationData becomes null, which passes.
        if (item is Video video
            && !video.IsWebObject
            && video.SecondaryCheckForShouldCreateIssueForIShape(logger))
        {
            var generationData = video.GetClosedCaptionsAssetForDisplayLanguage().Item1?.GenerationData as AiCaptionsGenerationData;

            return new AccessibilityIssue(
                shortName: ShortName,
                severity: IssueSeverity.Warning,
                description: Zaldaren.Design.Properties.Resources.A11yIssueCaptionsNeedApprovalDescription,
                details: Zaldaren.Design.Properties.Resources.A11yIssueCaptionsNeedApprovalExplanation,
                code: IssueCode.A11yIssueCaptionsNeedApproval,
                passed: generationData is null || !generationData.NeedsApproval,
                item);
        }

        // Sounds follow the same rule as videos but have no web-object exclusion.
        if (item is Sound sound
            && sound.SecondaryCheckForShouldCreateIssueForIShape(logger))
        {
            var generationData = sound.GetClosedCaptionsAssetForDisplayLanguage().Item1?.GenerationData as AiCaptionsGenerationData;

            return new AccessibilityIssue(
                shortName: ShortName,
                severity: IssueSeverity.Warning,
                description: Zaldaren.Design.Properties.Resources.A11yIssueCaptionsNeedApprovalDescription,
                details: Zaldaren.Design.Properties.Resources.A11yIssueCaptionsNeedApprovalExplanation,
                code: IssueCode.A11yIssueCaptionsNeedApproval,
                passed: generationData is null || !generationData.NeedsApproval,
                item);
        }

        if (item is IThreeSixtyDegreeMediaMarker marker)
        {
            // A marker with neither audio nor video falls through to the final null.
            if (marker.HasAudio || marker.HasVideo)
            {
                // Audio captions are chosen only when they are AI-generated and need approval.
                // Otherwise the video captions are used if the marker has video, else null.
                // Example: approved audio captions plus video captions that need approval select
                // the video data, and the marker fails. Audio-only with approved captions gives
                // null and passes.
                var generationData = marker.HasAudio
                    && marker.AudioAsset.Asset?.ClosedCaptionsAsset?.GenerationData is AiCaptionsGenerationData assetGenerationData
                    && assetGenerationData.NeedsApproval
                    ? marker.AudioAsset.Asset.ClosedCaptionsAsset?.GenerationData as AiCaptionsGenerationData
                    : marker.HasVideo
                        ? marker.VideoAsset.Asset?.ClosedCaptionsAsset?.GenerationData as AiCaptionsGenerationData
                        : null;

                return new AccessibilityIssue(
                    shortName: ShortName,
                    severity: IssueSeverity.Warning,
                    description: Zaldaren.Design.Properties.Resources.A11yIssueCaptionsNeedApprovalDescription,
                    details: Zaldaren.Design.Properties.Resources.A11yIssueCaptionsNeedApprovalExplanation,
                    code: IssueCode.A11yIssueCaptionsNeedApproval,
                    passed: generationData is null || !generationData.NeedsApproval,
                    item);
            }
        }

        return null;
    }
}
