/*
 * Forwards to the command registered as CheckForUpdates. The ribbon entry is shown and enabled
 * only while the licensor allows update checks, and it is updated on license state changes.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using static Zaldaren.Licensing.Instances;
using System.Windows.Forms;
using Zaldaren.Licensing.Internal.Subscription;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonResourcesCheckForUpdatesCommand : BaseCommand
	{
		internal RibbonResourcesCheckForUpdatesCommand()
		{
			QuickAccessKey = "C";
			Shortcut = Shortcut.None;
			Image = StockResources.GetSharedImage( StockImages.CheckForUpdates );
			Events = ProjectEvent.LicenseStateChanged;
		}

		/// <summary>
		/// The label uses a line-broken resource, while the tooltip title uses the plain one.
		/// </summary>
		public override string Text => Resources.CheckForNewLineUpdates;

		public override string ToolTipTitle => Resources.CheckForUpdates;

		protected override void OnExecute( params object[] values )
		{
			Command.GetCommand( "CheckForUpdates" ).Execute();
		}

		protected override void OnUpdate()
		{
			Visible = Zaldaren.Licensing.Instances.Licensor.CanCheckForUpdates;
			// Enabled copies Visible, so a hidden entry is never left enabled.
			Enabled = Visible;
		}
	}
}
