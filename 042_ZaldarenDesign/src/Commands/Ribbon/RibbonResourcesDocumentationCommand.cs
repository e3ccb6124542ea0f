/*
 * Opens the onboarding in-product help content from the ribbon. The label and the tooltip title
 * use the same resource string, and the icon is the publish stock image.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Enums;
using static Zaldaren.Instances;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonResourcesDocumentationCommand : BaseCommand
	{
		internal RibbonResourcesDocumentationCommand()
		{
			QuickAccessKey = "D";
			Shortcut = Shortcut.None;
			Image = StockResources.GetSharedImage( StockImages.Publish );
		}

		public override string Text => Resources.ResourcesPrompt;

		public override string ToolTipTitle => Resources.ResourcesPrompt;

		protected override void OnExecute( params object[] values )
		{
			InProductContent.OpenHelpLink( InProductContentId.Onboarding );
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
