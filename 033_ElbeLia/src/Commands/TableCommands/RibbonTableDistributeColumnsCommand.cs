/*
 * Ribbon command that calls DistributeColumns on the selected table shape. The base class enables
 * it only while a slide is being edited with one table shape selected. It also records the change
 * in an undo group named after Text.
 */
using Zaldaren.Windows.Forms.Commands;
using ElbeLia.Shared;
using ElbeLiaProperties = ElbeLia.Properties;
namespace ElbeLia.Commands.TableCommands
{
    public sealed class RibbonTableDistributeColumnsCommand : RibbonTableFormatCommandBase

    {
        public override string Text
        {
            get { return ElbeLiaProperties.Resources.DistributeColumns; }
        }

        public override string ToolTipTitle
        {
            get { return ElbeLiaProperties.Resources.DistributeColumnsToolTip; }
        }

        public RibbonTableDistributeColumnsCommand()
        {
            Image = SR.GetSharedImage(SharedImages.DistributeColumns);
        }

        protected override void OnCommandExecute(params object[] values)
        {
            TableCommandContext.TableShape.DistributeColumns();
        }
    }
}
