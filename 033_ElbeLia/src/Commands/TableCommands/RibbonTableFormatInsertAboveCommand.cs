/*
 * Ribbon command that inserts a table row by calling InsertRow(true) on the selected table shape;
 * the below command passes false instead. The base class wraps the insert in an undo group and
 * enables the command only when one table shape is selected.
 */
using Zaldaren.Windows.Forms.Commands;
using ElbeLia.Shared;
using ElbeLiaProperties = ElbeLia.Properties;
namespace ElbeLia.Commands.TableCommands
{
    public class RibbonTableFormatInsertAboveCommand : RibbonTableFormatCommandBase
    {
        public override string Text
        {
            get { return ElbeLiaProperties.Resources.InsertNewlineAbove; }
        }

        public override string ToolTipTitle
        {
            get { return ElbeLiaProperties.Resources.InsertAbove; }
        }

        public RibbonTableFormatInsertAboveCommand()
        {
            Image = SR.GetSharedImage(SharedImages.InsertTableRowAbove);
        }

        protected override void OnCommandExecute(params object[] values)
        {
            TableCommandContext.TableShape.InsertRow(true);
        }
    }
}
