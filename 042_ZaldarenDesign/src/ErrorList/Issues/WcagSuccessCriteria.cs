/*
 * WCAG success criteria that an issue relates to, with descriptions from WcagSuccessCriteriaInfo.
 */
using Zaldaren.Attributes;
using Zaldaren.Translation;

namespace Zaldaren.Design.ErrorList.Issues
{
    [LocalizableDescription(typeof(WcagSuccessCriteriaInfo))]
    public enum WcagSuccessCriteria
    {
        NonTextContent,
        Captions,
        InfoAndRelationships,
        AudioControl,
        ResizeText,
        LowOrNoBackgroundAudio,
        TextSpacing,
        Orientation,
        Keyboard,
        TimingAdjustable,
        PauseStopHide,
        AnimationFromInteraction,
        BypassBlocks,
        HeadingsLabels,
        TargetSize,
        NameRoleValue,
        /// <summary>
        /// None is 16, not 0, so default(WcagSuccessCriteria) is NonTextContent, and
        /// ContrastMinimum follows as 17.
        /// </summary>
        None,
        ContrastMinimum
    }
}
