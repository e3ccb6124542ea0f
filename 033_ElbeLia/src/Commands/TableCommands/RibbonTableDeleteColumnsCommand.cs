/*
 * Ribbon command that deletes the selected columns of the single selected table shape. The base
 * class wraps the deletion in an undo group named after Text, adding the table shape before the
 * change.
 */
using Zaldaren.Windows.Forms.Commands;
using ElbeLia.Shared;
using SharedProperties = ElbeLia.Shared.Properties;
namespace ElbeLia.Commands.TableCommands
{
    public class RibbonTableDeleteColumnsCommand : RibbonTableFormatCommandBase
    {
        public override string Text
        {
            get { return SharedProperties.Resources.DeleteColumns; }
        }

        public override string ToolTipTitle
        {
            get { return SharedProperties.Resources.DeleteColumns; }
        }

        public RibbonTableDeleteColumnsCommand()
        {
            Image = Image = SR.GetSharedImage(SharedImages.DeleteColumns);
        }

        protected override void OnCommandExecute(params object[] values)
        {
            TableCommandContext.TableShape.DeleteSelectedColumns();
        }
    }
}
