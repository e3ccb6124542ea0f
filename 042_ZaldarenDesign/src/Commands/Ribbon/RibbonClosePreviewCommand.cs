/*
 * Ribbon button that leaves preview by stopping playback and then closing the preview. It is
 * enabled only while a project is open in preview view. It starts disabled and is re-evaluated
 * whenever the view or the current project changes.
 */
using Zaldaren.Resources;
using Zaldaren.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
	public class RibbonClosePreviewCommand : BaseCommand
	{
        protected internal RibbonClosePreviewCommand()
		{
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged;
			Enabled = false;
			Visible = true;
			Image = StockResources.GetSharedImage( StockImages.Close_48x48);
			QuickAccessKey = "C";
		}

        public override string Text
		{
			get { return Properties.Resources.CloseNewLinePreview; }
		}

		public override string ToolTipTitle
		{
            get { return Resources.Properties.Resources.ClosePreviewToolTip; }
		}

		protected override void OnExecute(params object[] values)
		{
			PreviewView.Stop();
			PreviewCommand.Close(true);
		}

		protected override void OnUpdate()
		{
			// Visible is reset on every update, so only Enabled depends on the view.
			Enabled = HasProject && View == Views.Preview;
		    Visible = true;
		}
	}
}
