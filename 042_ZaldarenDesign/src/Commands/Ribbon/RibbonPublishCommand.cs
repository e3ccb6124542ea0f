/*
 * Publish ribbon button, bound to F10, that forwards execution and its arguments to the command
 * registered as "Publish". It refreshes on view, project and current-slide changes. It is enabled
 * only when the open project reports it can publish, outside the preview-image and screen-skin
 * designer views, and it is always visible.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Design.UI;

namespace Zaldaren.Design.Commands.Ribbon
{
	/// <summary>
	/// Command for the Publish button
	/// </summary>
	internal sealed class RibbonPublishCommand : BaseCommand
	{
		public override string Text => Properties.Resources.Publish;

		public override string ToolTipTitle => Resources.Properties.Resources.PublishToolTip;

		private RibbonPublishCommand()
		{
			Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
			Image = StockResources.GetSharedImage(StockImages.Publish);
			QuickAccessKey = "PU";
			Shortcut = Shortcut.F10;
		}

		protected override void OnUpdate()
		{
			Enabled = HasProject && Project.CanPublish
				&& View != ViewType.PreviewImage
				&& View != ViewType.ScreenSkinDesigner;

			Visible = true;
		}

		protected override void OnExecute(params object[] values)
		{
			GetCommand("Publish").Execute(values);
		}
	}
}
