/*
 * Opens the product support in-product help content. The label and the tooltip title use the same
 * resource string, and the quick access key is P.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Enums;
using static Zaldaren.Instances;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonResourcesProductSupportCommand : BaseCommand
	{
		internal RibbonResourcesProductSupportCommand()
		{
			QuickAccessKey = "P";
			Shortcut = Shortcut.None;
			Image = StockResources.GetSharedImage( StockImages.ProductSupport );
		}

		public override string Text => Resources.ProductSupport;

		public override string ToolTipTitle => Resources.ProductSupport;

		protected override void OnExecute( params object[] values )
		{
			InProductContent.OpenHelpLink( InProductContentId.ProductSupport );
		}

		/// <summary>
		/// Only Enabled is set here, so visibility stays whatever the base class holds.
		/// </summary>
		protected override void OnUpdate()
		{
			Enabled = true;
		}
	}
}
