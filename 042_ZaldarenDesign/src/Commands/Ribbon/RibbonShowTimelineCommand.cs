/*
 * Ribbon toggle for the slide timeline that is visible while a slide is edited and enabled only
 * when no shape state is being edited. Changing the check calls Execute, which refreshes the
 * command, saves the slide view's TimelineMinimized flag to the workspace setting, and then
 * updates the command registered as RibbonTimelinePane.
 */
using System;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonShowTimelineCommand : BaseCommand
	{
	    private RibbonShowTimelineCommand()
		{
            Events |= ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;
			Enabled = false;
			Visible = true;
            Checked = false;
            QuickAccessKey = "T";
		}

        public override string Text => Resources.Timeline;

        public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.TimelineToolTip;

	    protected override void OnExecute(params object[] values)
		{
			// With no slide view, toggling stores nothing and the pane command is not refreshed.
			if (SlideView != null)
			{
				Update();

                Workspace.SetSetting("timelineminimized", SlideView.TimelineMinimized);

				Command.GetCommand("RibbonTimelinePane").Update();
			}
		}

        protected override void OnCheckChanged(EventArgs e)
        {
            Execute();
        }

        protected override void OnUpdate()
        {
            Visible = EditingSlide;
            Enabled = EditingSlide && !EditingShapeState;
        }
	}
}
