/*
 * Context-menu form of the ribbon insert-rows-above command, supplying menu text and a 16x16 icon
 * while all behaviour comes from the ribbon command.
 */
using Zaldaren.Windows.Forms;
using System.Drawing;
using Resources = ElbeLia.Shared.Properties.Resources;

namespace ElbeLia.Commands.TableCommands
{
    public sealed class MenuTableFormatInsertAboveCommand : RibbonTableFormatInsertAboveCommand
    {
        public override string Text
        {
            get { return Resources.Menu_InsertRowsAbove; }
        }

        public MenuTableFormatInsertAboveCommand()
        {
            Image = ElbeLia.Shared.Properties.Resources.Table_Insert_Above_16x16;
        }
    }
}
