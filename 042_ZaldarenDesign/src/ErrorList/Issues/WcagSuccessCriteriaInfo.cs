/*
 * Maps each WcagSuccessCriteria value to its localized name for display. Seventeen criteria have a
 * resource string each; None maps to an empty string, so a caller displaying the result shows
 * nothing. Any other value throws ArgumentOutOfRangeException.
 */
using System;

namespace Zaldaren.Design.ErrorList.Issues;

using Resources = Zaldaren.Design.Properties.Resources;
static class WcagSuccessCriteriaInfo
{
    public static string GetDescription(this WcagSuccessCriteria wcagSuccessCriteria)
    {
        // AnimationFromInteraction reads the resource WcagAnimationFromInteractions, whose name
        // ends in an extra s, so a text search for one name does not find the other.
        string name = wcagSuccessCriteria switch
        {
            WcagSuccessCriteria.NonTextContent => Resources.WcagNonTextContent,
            WcagSuccessCriteria.Captions => Resources.WcagCaptions,
            WcagSuccessCriteria.InfoAndRelationships => Resources.WcagInfoAndRelationships,
            WcagSuccessCriteria.AudioControl => Resources.WcagAudioControl,
            WcagSuccessCriteria.ResizeText => Resources.WcagResizeText,
            WcagSuccessCriteria.ContrastMinimum => Resources.WcagContrastMinimum,
            WcagSuccessCriteria.LowOrNoBackgroundAudio => Resources.WcagLowOrNoBackgroundAudio,
            WcagSuccessCriteria.TextSpacing => Resources.WcagTextSpacing,
            WcagSuccessCriteria.Orientation => Resources.WcagOrientation,
            WcagSuccessCriteria.Keyboard => Resources.WcagKeyboard,
            WcagSuccessCriteria.TimingAdjustable => Resources.WcagTimingAdjustable,
            WcagSuccessCriteria.PauseStopHide => Resources.WcagPauseStopHide,
            WcagSuccessCriteria.AnimationFromInteraction => Resources.WcagAnimationFromInteractions,
            WcagSuccessCriteria.BypassBlocks => Resources.WcagBypassBlocks,
            WcagSuccessCriteria.HeadingsLabels => Resources.WcagHeadingsLabels,
            WcagSuccessCriteria.TargetSize => Resources.WcagTargetSize,
            WcagSuccessCriteria.NameRoleValue => Resources.WcagNameRoleValue,
            WcagSuccessCriteria.None => string.Empty,
            _ => throw new ArgumentOutOfRangeException(nameof(wcagSuccessCriteria), wcagSuccessCriteria, null)
        };
        // A member added to WcagSuccessCriteria needs its own arm in the switch, or GetDescription
        // throws for it at run time.
        return name;
    }
}
