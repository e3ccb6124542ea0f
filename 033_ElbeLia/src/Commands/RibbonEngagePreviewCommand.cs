/*
 * Ribbon command that reuses the movie preview behaviour and shows its own tooltip title.
 */
using Zaldaren.Design.Commands.Ribbon;
using ApplicationResources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands
{
	public sealed class RibbonEngagePreviewCommand : RibbonMoviePreviewCommand
	{        
		#region Overrides

		protected override void OnUpdate()
		{
			base.OnUpdate();
			// Runs after base.OnUpdate, so the command stays enabled whatever state the base
			// computed.
			this.Enabled = true;
		}

		public override string ToolTipTitle => ApplicationResources.EngagePreviewTooltip;

		#endregion
	}
}
