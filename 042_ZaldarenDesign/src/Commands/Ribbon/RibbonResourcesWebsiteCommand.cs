/*
 * Opens a fixed web address through the shared link helper rather than through in-product content.
 * Unlike the help-content commands, it sets both Enabled and Visible on every update.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using static Zaldaren.Instances;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonResourcesWebsiteCommand : BaseCommand
	{
		internal RibbonResourcesWebsiteCommand()
		{
			QuickAccessKey = "WS";
			Shortcut = Shortcut.None;
			Image = StockResources.GetSharedImage( StockImages.ZaldarenHome );
		}

		public override string Text => Resources.ZaldarenWebsite;

		public override string ToolTipTitle => Resources.ZaldarenWebsite;

		protected override void OnExecute( params object[] values )
		{
			CommonUtils.OpenLink( "http://www.vendor.example/" );
		}

		/// <summary>
		/// Enabled and visible on every update, independent of project and license state.
		/// </summary>
		protected override void OnUpdate()
		{
			Enabled = true;
			Visible = true;
		}
	}
}
