/*
 * Captures command whose ribbon state follows the slides-tab support flag.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Localization;
using ElbeLia.Properties;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.Slides;

internal class RibbonScreenRecordingsCommand : RibbonMyCapturesCommand
{
    protected override void OnUpdate()
    {
        // Visible comes from the support flag.
        Enabled = Visible = RibbonTabSlidesCommand.AppSupportsRibbonSlidesTab;
        Enabled = true;
    }
}
