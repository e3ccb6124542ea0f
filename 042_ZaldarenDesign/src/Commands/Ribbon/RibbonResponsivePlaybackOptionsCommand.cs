/*
 * Opens the responsive playback properties dialog for the current project. When the view model's
 * Show returns true, the phone and tablet player orientations chosen in the dialog are stored in
 * the responsive preview. The command is updated on view changes and when preview readiness
 * changes.
 */
using Zaldaren.Design.UI;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
	public class RibbonResponsivePlaybackOptionsCommand : BaseCommand
	{
		public override string Text => Zaldaren.Resources.Properties.Resources.ResponsivePlaybackOptions;

		public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.ResponsivePlaybackPropertiesTooltip;

		public RibbonResponsivePlaybackOptionsCommand()
		{
			Image = StockResources.GetSharedImage( StockImages.Responsive );
			Events = ProjectEvent.ViewChanged | ProjectEvent.PreviewReadyChanged;
		}

		protected override void OnExecute( params object[] values )
		{
			// The dialog is disposed once Show returns, whether or not the settings were saved.
			using ( var dialog = new ResponsivePlaybackPropertiesDialog() )
			{
				// Settings are saved only when Show returns true; otherwise nothing reaches the
				// responsive preview.
				if ( new ResponsivePlaybackPropertiesViewModel( dialog, ProjectFile.Current.Project ).Show( MainFormBase.Current ) )
				{
					SaveSettings( dialog );
				}	
			}			
		}

		/// <summary>
		/// Virtual, so a subclass can override how the chosen orientations are stored.
		/// </summary>
		protected virtual void SaveSettings( ResponsivePlaybackPropertiesDialog view )
		{
			Instances.ResponsivePreview.SetPlaybackOptions( view.PhonePlayerOrientation, view.TabletPlayerOrientation );
		}

		protected override void OnUpdate()
		{
			// Needs an open project, preview view and a ready preview. While a 360-degree image is
			// being previewed, the command is both hidden and disabled.
			Enabled = HasProject && View == Views.Preview && PreviewView.Ready && !PreviewView.IsPreviewingThreeSixtyDegreeImage;
			Visible = !PreviewView.IsPreviewingThreeSixtyDegreeImage;
		}
	}
}
