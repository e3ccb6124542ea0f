/*
 * Context-menu form of the ribbon insert-columns-right command, supplying menu text and a 16x16
 * icon while all behaviour comes from the ribbon command.
 */
using System.Drawing;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Shared.Properties.Resources;

namespace ElbeLia.Commands.TableCommands
{
    public sealed class MenuTableFormatInsertRightCommand : RibbonTableFormatInsertRightCommand
    {
        public override string Text
        {
            get { return Resources.Menu_InsertColumnsToTheRight; }
        }

        public MenuTableFormatInsertRightCommand()
        {
            Image = ElbeLia.Shared.Properties.Resources.Table_Insert_Right_16x16;
        }
    }
}
