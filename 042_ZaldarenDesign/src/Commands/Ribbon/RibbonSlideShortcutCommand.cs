/*
 * Ribbon button that switches the editor to slide view, or runs the RibbonEditSlide command when a
 * project is being previewed. It is shown while editing a project, in slide or master view, or in
 * preview. It is enabled only when a project and a current slide exist, and it is checked while
 * slide view is active.
 */
using System.Windows.Forms;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
	public sealed class RibbonSlideShortcutCommand : RibbonZoomButtonCommand
	{
	    internal RibbonSlideShortcutCommand()
		{
			Shortcut = Shortcut.None;
			Image = null;
			Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
			Visible = false;
			Enabled = false;
			Image = StockResources.GetSharedImage(StockImages.SlideSHow);
		}

		public override string Text => string.Empty;

		public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.NormalViewShortcut;

	    protected override void OnExecute(params object[] values)
		{
		    if (PreviewingProject)
		    {
		        Command.GetCommand("RibbonEditSlide").Execute();
		    }
		    else
		    {
		        if (HasProject && ProjectProvider.CurrentSlide != null)
		        {
		            View = (int)Views.Slide;
		        }
		    }
		}

		protected override void OnUpdate()
		{
			Enabled = HasProject && ProjectProvider.CurrentSlide != null;
            Visible = EditingProject || View == (int)Views.Slide || View == (int)Views.Master || PreviewingProject;
            Checked = View == (int) Views.Slide;
		}
	}
}
