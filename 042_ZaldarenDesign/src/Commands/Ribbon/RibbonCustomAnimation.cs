/*
 * Custom animation ribbon button that is always visible. It is enabled only when a project and a
 * slide view exist, and is re-evaluated when the current project changes. Executing only refreshes
 * the button's own state.
 */
using Zaldaren.Resources;
using Zaldaren.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonCustomAnimation : BaseCommand
    {
        internal RibbonCustomAnimation()
        {
            Image = StockResources.GetSharedImage(StockImages.EditOrder_48x48);
            Visible = true;
            Enabled = false;
            Events = ProjectEvent.CurrentProjectChanged;
            QuickAccessKey = "C";
        }

        public override string Text
        {
            get { return Properties.Resources.CustomAnimationTransactionName; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.Properties.Resources.CustomAnimationToolTip; }
        }

        protected override void OnExecute(params object[] values)
        {
            // Nothing is done beyond Update, which runs OnUpdate again when a slide view exists.
            if (SlideView != null)
                Update();
        }

        protected override void OnUpdate()
        {
            Visible = true;
            // HasProject is checked first, so a slide view alone does not enable the button.
            Enabled = HasProject && SlideView != null;
        }
    }
}
