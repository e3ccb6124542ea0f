/*
 * Ctrl+F12 command that previews only the current slide. Its label puts the slide's name into a
 * format string, or shows a no-slide text. It passes the slide's absolute key and the slide itself
 * as the start point and content, and uses the base values when no slide is current. It is enabled
 * only with a project and a current slide, outside the preview-image and screen-skin designer
 * views.
 */
using System.Windows.Forms;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Design.UI;

namespace Zaldaren.Design.Commands.Ribbon
{
	public class RibbonPreviewSlideCommand : PreviewCommand
	{
		protected RibbonPreviewSlideCommand()
		{
			Events = ProjectEvent.None;
			Shortcut = Shortcut.CtrlF12;
		}
	
		public override string Text => ProjectProvider.CurrentSlide is { } slide ? 
			string.Format(StockResources.GetString(StockStringValue.PreviewSlide), slide.Name) 
			: Resources.Properties.Resources.NoPreviewSlide;
	
		public override string ToolTipTitle => Resources.Properties.Resources.PreviewSlideToolTip;
	
		protected override string StartingID => ProjectProvider.CurrentSlide?.GetAbsoluteKey(null) ?? base.StartingID;
	
		protected override IPlayerContentProvider ContentProvider => ProjectProvider.CurrentSlide as IPlayerContentProvider ?? base.ContentProvider;
	
		protected override void OnUpdate()
		{
			Visible = true;
			Enabled = HasProject 
				      && ProjectProvider.CurrentSlide != null
				      && View != ViewType.PreviewImage
					  && View != ViewType.ScreenSkinDesigner;

			Refresh();
		}
	}
}
