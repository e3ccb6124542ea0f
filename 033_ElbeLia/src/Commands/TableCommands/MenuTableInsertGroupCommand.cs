/*
 * Parent entry for the context menu's insert items: it shows the insert text and icon, has no
 * action of its own, and is shown only while table menu items are visible.
 */
using System.Drawing;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Shared.Properties.Resources;

namespace ElbeLia.Commands.TableCommands
{
    public sealed class MenuTableInsertGroupCommand : BaseCommand
    {
        public override string Text
        {
            get { return Resources.Menu_Insert; }
        }

        public override string ToolTipTitle => Text;

        public MenuTableInsertGroupCommand()
        {
            Image = ElbeLia.Shared.Properties.Resources.Table_Insert_Below_16x16;
        }

        /// <summary>
        /// Executing the group entry itself changes nothing.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {

        }

        protected override void OnUpdate()
        {
            Visible = TableCommandContext.MenuItemsVisible;
        }
    }
}
