/*
 * Ribbon command that deletes the selected rows of the single selected table shape. The base class
 * runs the deletion inside an undo group named after Text, adding the table shape first.
 */
using Zaldaren.Windows.Forms.Commands;
using ElbeLia.Shared;
using SharedProperties = ElbeLia.Shared.Properties;
namespace ElbeLia.Commands.TableCommands
{
    public class RibbonTableDeleteRowsCommand : RibbonTableFormatCommandBase
    {
        public override string Text
        {
            get { return SharedProperties.Resources.DeleteRows; }
        }

        public override string ToolTipTitle
        {
            get { return SharedProperties.Resources.DeleteRows; }
        }

        public RibbonTableDeleteRowsCommand()
        {
            Image = SR.GetSharedImage(SharedImages.DeleteRows);
        }

        protected override void OnCommandExecute(params object[] values)
        {
            TableCommandContext.TableShape.DeleteSelectedRows();
        }
    }
}
