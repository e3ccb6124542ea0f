/*
 * Screen recorder command whose support check is the slides-tab support flag.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Localization;
using ElbeLia.Commands.Slides;
using ElbeLia.Properties;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.Slides;

internal sealed class RibbonScreenRecorder2SlidesCommand : RibbonScreenRecorder2Command
{
    /// <summary>
    /// This is evaluated each time it is read, so the result follows the current product value.
    /// </summary>
    protected override bool IsSupported => RibbonTabSlidesCommand.AppSupportsRibbonSlidesTab;
}
