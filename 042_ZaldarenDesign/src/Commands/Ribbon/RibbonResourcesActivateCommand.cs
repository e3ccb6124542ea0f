/*
 * Activates or deactivates the product from the ribbon. The label and the action both follow the
 * licensor's current license state, and the command is updated again when that state changes.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using static Zaldaren.Instances;
using static Zaldaren.Licensing.Instances;
using Zaldaren.Model.Licensing;
using System.Windows.Forms;
using Zaldaren.Licensing.Internal.Subscription;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonResourcesActivateCommand : BaseCommand
	{
		internal RibbonResourcesActivateCommand()
		{
			QuickAccessKey = "AC";
			Shortcut = Shortcut.None;
			Image = StockResources.GetSharedImage( StockImages.Activate );
			Events = ProjectEvent.LicenseStateChanged;
		}

		public override string Text
		{
			get
			{
				// Trial gives the Activate label and Activated gives Deactivate. Any other state
				// also falls back to Activate.
				if ( Zaldaren.Licensing.Instances.Licensor.LicenseState == LicenseState.Trial )
				{
					return Resources.Activate;
				}
				if ( Zaldaren.Licensing.Instances.Licensor.LicenseState == LicenseState.Activated )
				{
					return Resources.Deactivate;
				}
				return Resources.Activate;
			}
		}

		public override string ToolTipTitle => Text;

		protected override void OnExecute( params object[] values )
		{
			// Delegates to the ActivateProduct or DeactivateProduct command. In any state other
			// than trial or activated, executing does nothing.
			switch ( Zaldaren.Licensing.Instances.Licensor.LicenseState )
			{
				case LicenseState.Trial:
					Command.GetCommand( "ActivateProduct" ).Execute();
					break;
				case LicenseState.Activated:
					Command.GetCommand( "DeactivateProduct" ).Execute();
					break;
			}
		}

		protected override void OnUpdate()
		{
			Enabled = true;
			// Visibility follows the licensor's CanActivate, while the command is always enabled.
			Visible = Zaldaren.Licensing.Instances.Licensor.CanActivate;
			// Refresh is called after each update because the text depends on the license state.
			Refresh();
		}
	}
}
