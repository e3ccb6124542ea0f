/*
 * Ribbon button that exits master slide view through the slide view. It starts disabled. Whenever
 * the view or the current project changes, it is re-evaluated and enabled only while a project is
 * open in master view.
 */
using Zaldaren.Resources;
using Zaldaren.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonCloseSlideMasterCommand : BaseCommand
    {
        internal RibbonCloseSlideMasterCommand()
        {
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged;
            Enabled = false;
            Visible = true;
            Image = StockResources.GetSharedImage(StockImages.Close_48x48);
            QuickAccessKey = "C";
        }

        public override string Text
        {
            get { return Properties.Resources.CloseNewLineSlideMasterView; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.Properties.Resources.CloseMasterViewToolTip; }
        }

        protected override void OnExecute(params object[] values)
        {
            SlideView.ExitMasterSlideView();
        }

        protected override void OnUpdate()
        {
            // Both conditions are needed; a master view with no project still leaves the button
            // disabled.
            Enabled = HasProject && View == Views.Master;
            Visible = true;
        }
    }
}
