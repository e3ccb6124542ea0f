/*
 * Menu item for the StackRandom snap location. The enabling, checking and applying logic comes
 * from DropSnapMenuItemBaseCommand, which reads SnapLocation from this override.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Sets the drop snap location to Random.
    /// </summary>
    public sealed class DropSnapRandomMenuItemCommand : DropSnapMenuItemBaseCommand
    {

        private DropSnapRandomMenuItemCommand()
        {
            
        }
        public override string Text
        {
            get { return Zaldaren.Design.Properties.Resources.DropSnapRandomMenuItemCommandText; }
        }

        protected override DragDropSnapLocation SnapLocation
        {
            get { return DragDropSnapLocation.StackRandom; }
        }
    }
}
