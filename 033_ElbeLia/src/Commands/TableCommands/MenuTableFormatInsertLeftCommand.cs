/*
 * Context-menu form of the ribbon insert-columns-left command, supplying menu text and a 16x16
 * icon while all behaviour comes from the ribbon command.
 */
using System.Drawing;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Shared.Properties.Resources;

namespace ElbeLia.Commands.TableCommands
{
    public sealed class MenuTableFormatInsertLeftCommand : RibbonTableFormatInsertLeftCommand
    {
        public override string Text
        {
            get { return Resources.Menu_InsertColumnsToTheLeft; }
        }

        public MenuTableFormatInsertLeftCommand()
        {
            Image = ElbeLia.Shared.Properties.Resources.Table_Insert_Left_16x16;
        }
    }
}
