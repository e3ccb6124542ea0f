/*
 * Menu item for the SnapToCenter location. Through the base class, shapes without drag-drop
 * properties also count toward its checked state.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands
{
    /// <summary>
	/// Sets the drop snap location to center.
	/// </summary>
    public sealed class DropSnapCenterMenuItemCommand : DropSnapMenuItemBaseCommand
    {

        private DropSnapCenterMenuItemCommand()
        {
            
        }
        public override string Text
        {
            get { return Zaldaren.Design.Properties.Resources.DropSnapCenterMenuItemCommandText; }
        }

        protected override DragDropSnapLocation SnapLocation
        {
            get { return DragDropSnapLocation.SnapToCenter; }
        }
    }
}
