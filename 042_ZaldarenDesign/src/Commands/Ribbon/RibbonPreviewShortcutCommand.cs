/*
 * Shortcut button for the preview, hidden and disabled until its first update. In the preview view
 * it replays the whole preview; elsewhere it runs the command registered as "Preview", passing the
 * same arguments. It shows while a project is being edited or previewed, or while the screen-skin
 * or preview-image view is open, and appears checked while the preview view is active.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Design.UI;

namespace Zaldaren.Design.Commands.Ribbon
{
	public sealed class RibbonPreviewShortcutCommand : RibbonZoomButtonCommand
	{
		internal RibbonPreviewShortcutCommand()
		{
			Shortcut = System.Windows.Forms.Shortcut.None;
			Image = null;
			Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged;
			Visible = false;
			Enabled = false;
			Image = StockResources.GetSharedImage(StockImages.PreviewLayoutFlow); //set the default
		}
	
		public override string Text => string.Empty;
	
		public override string ToolTipTitle => Properties.Resources.Preview;
	
		protected override void OnExecute(params object[] values)
		{
			if (View == Views.Preview)
			{
				PreviewView.ReplayAll();
			}
			else
				GetCommand("Preview").Execute(values);
		}
	
		protected override void OnUpdate()
		{
			Enabled = HasProject;
			Visible = EditingProject || View == ViewType.ScreenSkinDesigner || View == ViewType.PreviewImage || PreviewingProject;
			Checked = View == Views.Preview;
		}
	}
}
