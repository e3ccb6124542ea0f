/*
 * Ribbon variant of ShowTimelinePaneCommand that adds a quick access key and the ViewChanged
 * event. After the base action runs, it refreshes itself and the command registered as
 * RibbonShowTimeline.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonTimelinePaneCommand : ShowTimelinePaneCommand
    {
        protected RibbonTimelinePaneCommand()
        {
            this.Enabled = true;
            this.Visible = true;
            this.QuickAccessKey = "AT";            
            // The |= operator keeps the events set by the base constructor and only adds
            // ViewChanged.
            this.Events |= ProjectEvent.ViewChanged;
        }

        public override string Text => Properties.Resources.TimelinePane;

        public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.TimelineToolTip;

        protected override void OnExecute(params object[] values)
        {
            base.OnExecute(values);
            this.Update();
            // The related ribbon command is refreshed after the pane is toggled, so it reflects
            // the new state too.
            var r = Command.GetCommand("RibbonShowTimeline");
            r.Update();
        }
    }
}
