/*
 * Context-menu form of the ribbon merge-cells command, with its own text and icon, shown only when
 * menu items are visible and cells are selected.
 */
using System.Linq;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Shared.Properties.Resources;

namespace ElbeLia.Commands.TableCommands
{
    public sealed class MenuTableFormatMergeCellsCommand : RibbonTableFormatMergeCellsCommand
    {
        public override string Text
        {
            get { return Resources.Menu_MergeCells; }
        }

        public MenuTableFormatMergeCellsCommand()
        {
            Image = ElbeLia.Shared.Properties.Resources.Table_Merge_Cells_16x16;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // The && short-circuits, so TableShape is read only when menu items are visible; a
            // single selected cell is enough to show the item.
            Visible = TableCommandContext.MenuItemsVisible && TableCommandContext.TableShape.Table.SelectedCells.Any();
        }
    }
}
