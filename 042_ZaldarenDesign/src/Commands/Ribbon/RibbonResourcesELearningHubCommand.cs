/*
 * Opens the product hub help content. Its label and tooltip title are built from separate format
 * resources, each filled with the product name from product information.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Enums;
using static Zaldaren.Instances;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonResourcesELearningHubCommand : BaseCommand
	{
		/// <summary>
		/// The text is formatted again on each read, so it follows the current product information.
		/// </summary>
		public override string Text => string.Format( Resources.ProductHubTitleFormat, Zaldaren.Instances.ProductInformation.Product );

		public override string ToolTipTitle => string.Format( Resources.ProductHubTooltipFormat, Zaldaren.Instances.ProductInformation.Product );

		internal RibbonResourcesELearningHubCommand()
		{
			Shortcut = Shortcut.None;
			QuickAccessKey = "H";
			Image = StockResources.GetSharedImage( StockImages.Landara );
		}

		protected override void OnExecute( params object[] values )
		{
			InProductContent.OpenHelpLink( InProductContentId.ProductHub );
		}

		/// <summary>
		/// Enabled on every update; visibility is left to the base class.
		/// </summary>
		protected override void OnUpdate()
		{
			Enabled = true;
		}
	}
}
