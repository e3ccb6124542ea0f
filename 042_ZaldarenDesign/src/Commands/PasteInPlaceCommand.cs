/*
 * Pastes with KeepOriginalGeometry on Ctrl+Shift+D and reuses PasteCommand's transaction name and
 * its enable and visibility rules.
 */
using Zaldaren.Model;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    public class PasteInPlaceCommand : PasteCommand
    {
        public PasteInPlaceCommand()
        {
            Shortcut = Shortcut.CtrlShiftD;
        }

        protected override void OnExecute(params object[] values)
        {
            Paste(this.TransactionName, PasteFormatting.KeepOriginalGeometry);
        }
    }
}
