/*
 * Ribbon command that inserts a table column by calling InsertColumn(true) on the selected table
 * shape. Like the other format commands, it runs inside an undo group named after Text and is
 * enabled only for a single selected table.
 */
using Zaldaren.Windows.Forms.Commands;
using ElbeLia.Shared;
using ElbeLiaProperties = ElbeLia.Properties;
namespace ElbeLia.Commands.TableCommands
{
    public class RibbonTableFormatInsertLeftCommand : RibbonTableFormatCommandBase
    {
        public override string Text
        {
            get { return ElbeLiaProperties.Resources.InsertNewlineLeft; }
        }

        public override string ToolTipTitle
        {
            get { return ElbeLiaProperties.Resources.InsertLeft; }
        }

        public RibbonTableFormatInsertLeftCommand()
        {
            Image = SR.GetSharedImage(SharedImages.InsertTableColumnLeft);
        }

        protected override void OnCommandExecute(params object[] values)
        {
            TableCommandContext.TableShape.InsertColumn(true);
        }
    }
}
