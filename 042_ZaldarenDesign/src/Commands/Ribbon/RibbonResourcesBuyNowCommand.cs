/*
 * Opens the in-product purchase content. The command is updated on license state changes and is
 * shown only while the licensor reports that a purchase is possible.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Enums;
using static Zaldaren.Instances;
using static Zaldaren.Licensing.Instances;
using System.Windows.Forms;
using Zaldaren.Licensing.Internal.Subscription;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonResourcesBuyNowCommand : BaseCommand
	{
		internal RibbonResourcesBuyNowCommand()
		{
			QuickAccessKey = "B";
			Shortcut = Shortcut.None;
			Image = StockResources.GetSharedImage( StockImages.BuyNow );
			Events = ProjectEvent.LicenseStateChanged;
		}

		public override string Text => Resources.BuyNow;

		public override string ToolTipTitle => Resources.BuyNow;

		protected override void OnExecute( params object[] values )
		{
			InProductContent.OpenHelpLink( InProductContentId.PurchaseProduct );
		}

		protected override void OnUpdate()
		{
			Enabled = true;
			// Always enabled; only visibility follows CanPurchase, so the entry disappears rather
			// than greying out.
			Visible = Zaldaren.Licensing.Instances.Licensor.CanPurchase;
		}
	}
}
