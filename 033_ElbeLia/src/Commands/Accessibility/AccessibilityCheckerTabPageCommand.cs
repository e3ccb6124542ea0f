/*
 * Accessibility checker command for the tab page. Its update also refreshes the ribbon
 * accessibility checker command, so that command's checked state is recomputed at the same time.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Forms;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.Accessibility
{
    public sealed class AccessibilityCheckerTabPageCommand : AccessibilityCheckerCommand
    {
        AccessibilityCheckerTabPageCommand()
        {
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            //make sure the ribbon accessibility command
            //is also updated
            var command = Command.GetCommand<Commands.Accessibility.RibbonAccessibilityCheckerCommand>();
            command.Update(null);
        }
    }
}
