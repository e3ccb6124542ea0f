/*
 * Ribbon command that calls DistributeRows on the selected table shape. It runs only through the
 * base class, which wraps the call in an undo group with the shape added first. The base class
 * also enables the command only while a slide is being edited with exactly one table shape
 * selected.
 */
using System.Drawing;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Shared;
using ElbeLiaProperties = ElbeLia.Properties;
namespace ElbeLia.Commands.TableCommands
{
    public sealed class RibbonTableDistributeRowsCommand : RibbonTableFormatCommandBase
    {
        public override string Text
        {
            get { return ElbeLiaProperties.Resources.DistributeRows; }
        }

        public override string ToolTipTitle
        {
            get { return ElbeLiaProperties.Resources.DistributeRowsTooltip; }
        }

        public RibbonTableDistributeRowsCommand()
        {
            Image = SR.GetSharedImage(SharedImages.DistributeRows);
        }
        
        protected override void OnCommandExecute(params object[] values)
        {
            TableCommandContext.TableShape.DistributeRows();
        }
    }
}
