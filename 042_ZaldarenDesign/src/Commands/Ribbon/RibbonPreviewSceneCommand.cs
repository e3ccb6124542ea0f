/*
 * Ribbon command that previews the scene in focus, bound to Shift+F12. It gives the preview base
 * class a starting key and content provider taken from the current slide's scene or the current
 * scene, and uses the base values when neither is set. Its update step decides whether the command
 * can run.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Player;
using Zaldaren.Resources;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.UI;

namespace Zaldaren.Design.Commands.Ribbon
{
	public class RibbonPreviewSceneCommand : PreviewCommand
	{
		protected RibbonPreviewSceneCommand()
		{
			Events = ProjectEvent.None;
			Shortcut = Shortcut.ShiftF12;
		}
	
		public override string Text => StockResources.GetString(StockStringValue.PreviewScene);
	
		public override string ToolTipTitle => Resources.Properties.Resources.PreviewSceneToolTip;
	
		/// <summary>
		/// The current slide's scene key is tried before the current scene, so when both are set
		/// the preview starts at the slide's own scene.
		/// </summary>
		protected override string StartingID => ProjectProvider.CurrentSlide?.Scene?.UniqueKey
		                                     ?? ProjectProvider.CurrentScene?.GetAbsoluteKey(null)
		                                     ?? base.StartingID;
	
		protected override IPlayerContentProvider ContentProvider => ProjectProvider.CurrentScene as IPlayerContentProvider ?? base.ContentProvider;

		private static ISelectedScenesProvider SelectedScenesProvider => ContainerFactoryBase.Container.Resolve<ISelectedScenesProvider>();
		private static ISelectedSlidesProvider SelectedSlidesProvider => ContainerFactoryBase.Container.Resolve<ISelectedSlidesProvider>();
		
		protected override void OnUpdate()
		{
			Visible = true;
			// In the project view exactly one selected slide or one selected scene is required; in
			// other views a current scene is enough.
			Enabled = HasProject
				&& View != ViewType.PreviewImage
				&& View != ViewType.ScreenSkinDesigner
				&& (View == Views.Project 
					? SelectedSlidesProvider.SelectedSlides.Count() == 1
					  || SelectedScenesProvider.SelectedScenes.Count() == 1 
					: ProjectProvider.CurrentScene != null);
			
			// When a scene or slide is current, the scene must also hold at least one slide. In
			// the project view with one item selected but nothing current, this check is skipped.
			if (Enabled && (ProjectProvider.CurrentScene != null || ProjectProvider.CurrentSlide != null))
			{
				var scene = ProjectProvider.CurrentScene ?? ProjectProvider.CurrentSlide.Scene;
				Enabled = Enabled && scene.Slides.Count > 0;
			}
			Refresh();
		}
	}
}
