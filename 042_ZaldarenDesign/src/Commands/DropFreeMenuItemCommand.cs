/*
 * Menu item for the Free snap location. The enabling, checking and applying logic comes from
 * DropSnapMenuItemBaseCommand, which reads SnapLocation.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands
{
    /// <summary>
	/// Sets the drop snap location to free.
	/// </summary>
    public sealed class DropFreeMenuItemCommand : DropSnapMenuItemBaseCommand
    {
        private DropFreeMenuItemCommand()
        {
            
        }
        public override string Text
        {
            get { return Zaldaren.Design.Properties.Resources.DropFreeMenuItemCommandText; }
        }

        protected override DragDropSnapLocation SnapLocation
        {
            get { return DragDropSnapLocation.Free; }
        }
    }
}
