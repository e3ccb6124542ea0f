/*
 * Context-menu entry labelled as table selection; executing it calls ClearTableSelection on the
 * current table shape, and it is shown only with menu items visible and at least one selected
 * cell.
 */
using System.Drawing;
using System.Linq;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Shared.Properties.Resources;

namespace ElbeLia.Commands.TableCommands
{
    public sealed class MenuTableSelectCommand : RibbonTableFormatCommandBase
    {
        public override string Text
        {
            get { return Resources.Menu_SelectTable; }
        }

        public override string ToolTipTitle => Text;

        public MenuTableSelectCommand()
        {
            Image = ElbeLia.Shared.Properties.Resources.Table_Select_Table_16x16;
        }

        protected override void OnCommandExecute(params object[] values)
        {
            // Acts on whichever shape TableCommandContext holds at the moment the command runs.
            TableCommandContext.TableShape.ClearTableSelection();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            Visible = TableCommandContext.MenuItemsVisible && TableCommandContext.TableShape.Table.SelectedCells.Any();
        }
    }
}
