/*
 * Menu item for the Tile snap location. The enabling, checking and applying logic comes from
 * DropSnapMenuItemBaseCommand, which reads SnapLocation.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands
{
    /// <summary>
	/// Sets the drop snap location to tile.
	/// </summary>
    public sealed class DropSnapTileMenuItemCommand : DropSnapMenuItemBaseCommand
    {

        private DropSnapTileMenuItemCommand()
        {
            
        }
        public override string Text
        {
            get { return Zaldaren.Design.Properties.Resources.DropSnapTileMenuItemCommandText; }
        }

        protected override DragDropSnapLocation SnapLocation
        {
            get { return DragDropSnapLocation.Tile; }
        }
    }
}
