/*
 * Copy command for slide-based views that starts disabled and uses quick access key C.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands
{
    public sealed class RibbonSBCopyCommand : RibbonCopyCommand
    {
        private RibbonSBCopyCommand()
        {
            Events |= ProjectEvent.None;
            Enabled = false;
            QuickAccessKey = "C";
        }
    }
}
