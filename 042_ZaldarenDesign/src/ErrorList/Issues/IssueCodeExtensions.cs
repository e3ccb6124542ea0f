using System;
using System.Collections.Generic;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.ErrorList.Issues
{
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <summary>
    /// What the error list and the accessibility checker show and do for an issue code: its
    /// category, severity, WCAG success criterion and conformance level, the kind of automatic fix,
    /// and its texts, which stand in the resources under the code's name ("{code}ShortName",
    /// "{code}Description", "{code}Explanation", "{code}SolutionMarkdownFormatString"; layout codes
    /// under "LayoutIssue{code}ShortName" and their IssueCodeAttribute).
    /// </summary>
    public static class IssueCodeExtensions
    {
        public static AccessibilityIssueCategory Category(this IssueCode issueCode)
        {
            return issueCode >= IssueCode.A11yIssueDisabledAccessibilityControls
                ? AccessibilityIssueCategory.Accessibility
                : AccessibilityIssueCategory.Layout;
        }

        /// <summary>
        /// Codes fixed in the player's settings rather than on a slide or an object.
        /// </summary>
        public static bool IsPlayer(this IssueCode issueCode)
        {
            switch (issueCode)
            {
                case IssueCode.A11yIssueDisabledAccessibilityControls:
                case IssueCode.A11yIssueDisabledSkipNav:
                case IssueCode.A11yIssueDisabledPlaybackSpeed:
                case IssueCode.A11yIssueRestrictedOrientation:
                case IssueCode.A11yIssueMissingPlayPause:
                    return true;
                default:
                    return false;
            }
        }

        public static WcagSuccessCriteria WcagCriteria(this IssueCode issueCode)
        {
            switch (issueCode)
            {
                case IssueCode.A11yIssueAltTextTooLong:
                case IssueCode.A11yIssueMissingCustomAltText:
                    return WcagSuccessCriteria.NonTextContent;
                case IssueCode.A11yIssueMissingCaptions:
                case IssueCode.A11yIssueCaptionsNeedApproval:
                    return WcagSuccessCriteria.Captions;
                case IssueCode.A11yIssueMissingModernText:
                case IssueCode.A11yIssueMissingTextStyles:
                    return WcagSuccessCriteria.InfoAndRelationships;
                case IssueCode.A11yIssueBackgroundAudioNotPaused:
                case IssueCode.A11yIssueVideoSetToAutoplay:
                    return WcagSuccessCriteria.AudioControl;
                case IssueCode.A11yIssueDisabledAccessibilityControls:
                    return WcagSuccessCriteria.ResizeText;
                case IssueCode.A11yIssueBackgroundAudioVolume:
                    return WcagSuccessCriteria.LowOrNoBackgroundAudio;
                case IssueCode.A11yIssueRestrictedOrientation:
                    return WcagSuccessCriteria.Orientation;
                case IssueCode.A11yIssueInteractionNotAccessible:
                    return WcagSuccessCriteria.Keyboard;
                case IssueCode.A11yIssueDisabledPlaybackSpeed:
                case IssueCode.A11yIssueSlideAdvancesAutomatically:
                    return WcagSuccessCriteria.TimingAdjustable;
                case IssueCode.A11yIssueMissingPlayPause:
                case IssueCode.A11yIssueDisabledVideoControlBar:
                    return WcagSuccessCriteria.PauseStopHide;
                case IssueCode.A11yIssueMarkerAnimations:
                    return WcagSuccessCriteria.AnimationFromInteraction;
                case IssueCode.A11yIssueDisabledSkipNav:
                    return WcagSuccessCriteria.BypassBlocks;
                case IssueCode.A11yIssueDuplicateSceneTitle:
                case IssueCode.A11yIssueDefaultSceneTitle:
                case IssueCode.A11yIssueDuplicateSlideTitle:
                case IssueCode.A11yIssueDefaultSlideTitle:
                    return WcagSuccessCriteria.HeadingsLabels;
                case IssueCode.A11yIssueTargetSize:
                    return WcagSuccessCriteria.TargetSize;
                case IssueCode.A11yIssueColorContrast:
                    return WcagSuccessCriteria.ContrastMinimum;
                default:
                    return WcagSuccessCriteria.None;
            }
        }

        /// <summary>
        /// The level of the code's success criterion; None for recommendations and layout codes.
        /// </summary>
        public static IssueConformanceLevel ConformanceLevel(this IssueCode issueCode)
        {
            switch (issueCode.WcagCriteria())
            {
                case WcagSuccessCriteria.NonTextContent:
                case WcagSuccessCriteria.Captions:
                case WcagSuccessCriteria.InfoAndRelationships:
                case WcagSuccessCriteria.AudioControl:
                case WcagSuccessCriteria.Keyboard:
                case WcagSuccessCriteria.TimingAdjustable:
                case WcagSuccessCriteria.PauseStopHide:
                case WcagSuccessCriteria.BypassBlocks:
                case WcagSuccessCriteria.NameRoleValue:
                    return issueCode == IssueCode.A11yIssueAltTextTooLong ? IssueConformanceLevel.None : IssueConformanceLevel.A;
                case WcagSuccessCriteria.ResizeText:
                case WcagSuccessCriteria.ContrastMinimum:
                case WcagSuccessCriteria.TextSpacing:
                case WcagSuccessCriteria.Orientation:
                case WcagSuccessCriteria.HeadingsLabels:
                case WcagSuccessCriteria.TargetSize:
                    return IssueConformanceLevel.AA;
                case WcagSuccessCriteria.LowOrNoBackgroundAudio:
                case WcagSuccessCriteria.AnimationFromInteraction:
                    return IssueConformanceLevel.AAA;
                default:
                    return IssueConformanceLevel.None;
            }
        }

        /// <summary>
        /// Failures of level A and AA are errors, of AAA and recommendations warnings; text that
        /// overflows its shape is a warning and other layout changes are messages.
        /// </summary>
        public static IssueSeverity Severity(this IssueCode issueCode)
        {
            if (issueCode.Category() == AccessibilityIssueCategory.Layout)
            {
                return issueCode is IssueCode.TextOverflowWithoutAppearance or IssueCode.TextOverflowWithAppearance
                    ? IssueSeverity.Warning
                    : IssueSeverity.Message;
            }

            return issueCode.ConformanceLevel() switch
            {
                IssueConformanceLevel.A or IssueConformanceLevel.AA => IssueSeverity.Error,
                _ => IssueSeverity.Warning
            };
        }

        public static AccessibilityAutoFixType AutoFixType(this IssueCode issueCode)
        {
            switch (issueCode)
            {
                case IssueCode.A11yIssueDisabledAccessibilityControls:
                case IssueCode.A11yIssueDisabledPlaybackSpeed:
                case IssueCode.A11yIssueDisabledSkipNav:
                case IssueCode.A11yIssueMissingPlayPause:
                case IssueCode.A11yIssueBackgroundAudioVolume:
                case IssueCode.A11yIssueBackgroundAudioNotPaused:
                case IssueCode.A11yIssueMarkerAnimations:
                case IssueCode.A11yIssueRestrictedOrientation:
                case IssueCode.A11yIssueMissingModernText:
                    return AccessibilityAutoFixType.Button;
                case IssueCode.A11yIssueAltTextTooLong:
                case IssueCode.A11yIssueMissingCustomAltText:
                    return AccessibilityAutoFixType.AltText;
                case IssueCode.A11yIssueDuplicateSceneTitle:
                case IssueCode.A11yIssueDefaultSceneTitle:
                case IssueCode.A11yIssueDuplicateSlideTitle:
                case IssueCode.A11yIssueDefaultSlideTitle:
                    return AccessibilityAutoFixType.Title;
                case IssueCode.A11yIssueMissingCaptions:
                    return AccessibilityAutoFixType.Captions;
                case IssueCode.A11yIssueColorContrast:
                    return AccessibilityAutoFixType.ColorContrast;
                default:
                    return AccessibilityAutoFixType.None;
            }
        }

        public static string ShortName(this IssueCode issueCode)
        {
            return issueCode.Category() == AccessibilityIssueCategory.Layout
                ? GetString("LayoutIssue" + issueCode + "ShortName")
                : GetString(issueCode + "ShortName");
        }

        public static string Description(this IssueCode issueCode)
        {
            return issueCode.Category() == AccessibilityIssueCategory.Layout
                ? IssueCodeAttribute.GetIssueCode(issueCode)?.Description ?? string.Empty
                : GetString(issueCode + "Description");
        }

        public static string Details(this IssueCode issueCode) => GetString(issueCode + "Explanation");

        /// <summary>
        /// The solution text; its placeholders take the help content ids of SolutionIpcIds in order.
        /// </summary>
        public static string Solution(this IssueCode issueCode) => GetString(issueCode + "SolutionMarkdownFormatString");

        public static IEnumerable<InProductContentId> SolutionIpcIds(this IssueCode issueCode)
        {
            if (issueCode.Category() == AccessibilityIssueCategory.Layout)
            {
                var attribute = IssueCodeAttribute.GetIssueCode(issueCode);
                return attribute == null ? Array.Empty<InProductContentId>() : new[] { attribute.InProductContentId };
            }

            return issueCode.AutoFixType() == AccessibilityAutoFixType.Captions
                ? new[] { InProductContentId.AiCaption, InProductContentId.AccessibilityChecker }
                : new[] { InProductContentId.AccessibilityChecker };
        }

        private static string GetString(string name) => Resources.ResourceManager.GetString(name, Resources.Culture) ?? string.Empty;
    }
}
