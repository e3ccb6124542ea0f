/*
 * Checkable command that switches SlideView.ShowRulers. A check change routes through Execute, and
 * Execute calls Update so that Checked follows the new ruler state.
 */
using System;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonShowRulerCommand : BaseCommand
    {
        internal RibbonShowRulerCommand()
        {
            Events |= ProjectEvent.ViewChanged;
            Enabled = false;
            Visible = true;
            Checked = false;
            QuickAccessKey = "R";
        }

        public override string Text => Zaldaren.Design.Properties.Resources.Ruler;

        public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.ShowRulerToolTipTitle;

        protected override void OnExecute(params object[] values)
        {
            // Nothing happens without a slide view, and in that case Checked is not refreshed
            // either.
            if (SlideView != null)
            {
                SlideView.ShowRulers = !SlideView.ShowRulers;
                this.Update();
            }
        }

        protected override void OnCheckChanged(EventArgs e)
        {
            // Execute flips the ruler flag rather than copying Checked. The two agree as long as
            // Checked matched ShowRulers before the change.
            Execute();
        }

        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = EditingSlide;
            Checked = SlideView != null && SlideView.ShowRulers;
        }
    }
}
