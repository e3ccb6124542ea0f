/*
 * Ribbon command that inserts a table row through InsertRow(false), where the above command passes
 * true. The insert runs inside the base class's undo group, with the selected table shape added
 * before the change.
 */
using Zaldaren.Windows.Forms.Commands;
using ElbeLia.Shared;
using ElbeLiaProperties = ElbeLia.Properties;
namespace ElbeLia.Commands.TableCommands
{
    public class RibbonTableFormatInsertBelowCommand : RibbonTableFormatCommandBase
    {
        public override string Text
        {
            get { return ElbeLiaProperties.Resources.InsertNewlineBelow; }
        }

        public override string ToolTipTitle
        {
            get { return ElbeLiaProperties.Resources.InsertBelow; }
        }

        public RibbonTableFormatInsertBelowCommand()
        {
            Image = SR.GetSharedImage(SharedImages.InsertRowBelow);
        }

        protected override void OnCommandExecute(params object[] values)
        {
            TableCommandContext.TableShape.InsertRow(false);
        }
    }
}
