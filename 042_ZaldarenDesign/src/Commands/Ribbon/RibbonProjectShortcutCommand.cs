/*
 * Shortcut button that switches to the project view. Executing it does nothing without a project.
 * From the preview view it first stops the preview and then changes the view. It uses the same
 * visibility rule as the preview shortcut and appears checked while the project view is active.
 */
using Zaldaren.Resources;
using Zaldaren.Design.UI;

namespace Zaldaren.Design.Commands.Ribbon
{
	public class RibbonProjectShortcutCommand : RibbonZoomButtonCommand
	{
		public RibbonProjectShortcutCommand()
		{
			Shortcut = System.Windows.Forms.Shortcut.None;
			Image = null;
			Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged;
			Visible = false;
			Enabled = false;
			Image = StockResources.GetSharedImage(StockImages.Project);  
		}
	
		public override string Text => string.Empty;
	
		public override string ToolTipTitle => StockResources.GetString(StockStringValue.ProjectViewShortcutToolTip);
	
		protected override void OnExecute(params object[] values)
		{
			if (HasProject)
			{
				if (View == Views.Preview)
					PreviewView.Stop();

				View = Views.Project;
			}
		}

		protected override void OnUpdate()
		{
			Enabled = HasProject;
			Visible = EditingProject || View == ViewType.ScreenSkinDesigner || View == ViewType.PreviewImage || PreviewingProject;
			Checked = View == Views.Project;
		}
	}
}
