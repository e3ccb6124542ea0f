/*
 * Context-menu form of the ribbon insert-rows-below command, supplying menu text and a 16x16 icon
 * while all behaviour comes from the ribbon command.
 */
using System.Drawing;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Shared.Properties.Resources;

namespace ElbeLia.Commands.TableCommands
{
    public sealed class MenuTableFormatInsertBelowCommand : RibbonTableFormatInsertBelowCommand
    {
        public override string Text
        {
            get { return Resources.Menu_InsertRowsBelow; }
        }

        public MenuTableFormatInsertBelowCommand()
        {
            Image = ElbeLia.Shared.Properties.Resources.Table_Insert_Below_16x16;
        }
    }
}
