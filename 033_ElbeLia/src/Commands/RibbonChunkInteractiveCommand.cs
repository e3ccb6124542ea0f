/*
 * Interactive objects ribbon command with its own image and an empty tooltip title. It is disabled
 * when the current slide is a shape state and otherwise uses the base update.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Resources;
using ElbeLia.Controls;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    public class RibbonChunkInteractiveCommand : RibbonChunkCommand
    {
        public RibbonChunkInteractiveCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.InteractiveObjects32);
        }
        
        public override string Text => Resources.InteractiveObjects;
        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
        {
            // The received values are not forwarded, so base.OnExecute gets an empty params array.
            base.OnExecute();
        }

        protected override void OnUpdate()
        {
            if(ProjectProvider.CurrentSlideBase is IShapeState)
            {
                //We are a state disable this command
                Enabled = false;
                // The early return skips base.OnUpdate, so Visible and other base-managed state
                // are not refreshed while a state is current.
                return;
            }
            base.OnUpdate();
        }
    }
}
