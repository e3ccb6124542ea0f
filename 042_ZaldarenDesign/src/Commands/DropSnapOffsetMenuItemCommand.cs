/*
 * Menu item for the StackOffset snap location. The enabling, checking and applying logic comes
 * from DropSnapMenuItemBaseCommand, which reads SnapLocation.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands
{
    /// <summary>
	/// Sets the drop snap location to offset.
	/// </summary>
    public sealed class DropSnapOffsetMenuItemCommand : DropSnapMenuItemBaseCommand
    {

        private DropSnapOffsetMenuItemCommand()
        {
            
        }
        public override string Text
        {
            get { return Zaldaren.Design.Properties.Resources.DropSnapOffsetMenuItemCommandText; }
        }

        protected override DragDropSnapLocation SnapLocation
        {
            get { return DragDropSnapLocation.StackOffset; }
        }
    }
}
