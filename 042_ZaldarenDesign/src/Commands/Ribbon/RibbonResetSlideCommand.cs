/*
 * Resets the current slide. In slide-preview view with a slide-commands provider, the reset goes
 * through that provider inside one undo group; otherwise the base background reset runs.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    using Zaldaren.Design.UI;
	public sealed class RibbonResetSlideCommand : ResetBackgroundCommand
	{
		internal RibbonResetSlideCommand()
		{
			Image = StockResources.GetSharedImage( StockImages.ResetSlideLayout );
			Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;
			// Starts disabled and is updated on view and current-slide changes; OnUpdate enables
			// it when the project, slide and stage conditions hold.
			Enabled = false;
			QuickAccessKey = "Q";
		}

		public override string Text => Resources.RibbonResetSlideCommandText;

		public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.ResetSlideToolTip;

		protected override void OnExecute( params object[] values )
		{
			// The pattern match needs both conditions: the view must be slide preview and the
			// slide view must supply slide commands.
			if ( View == ViewType.SlidePreview && SlideView is ISlideCommandsProvider slideCommandsProvider )
			{
				var provider = slideCommandsProvider.SlideCommands;
				if ( provider != null )
				{
					using ( UndoManager.BeginUndoGrouping( Zaldaren.Resources.Properties.Resources.ResetSlideUndo, null ) )
					{
						provider.Reset();
					}
					// The early return keeps the base reset from also running after the provider
					// has handled the reset.
					return;
				}
			}

			base.OnExecute( values );
		}

		protected override void OnUpdate()
		{
			// Needs a project, a current slide and a stage. It is disabled in navigation view and
			// while a shape or a slide drawing is being edited.
			Enabled = HasProject
			          && ( ProjectProvider.CurrentSlide != null )
			          && ( Stage != null )
			          && ( View != ViewType.Navigation )
			          && !EditingShapeState
			          && !EditingSlideDraw;
			Visible = true;
		}
	}
}
