/*
 * Opens the forums in-product help content. The label and the tooltip title use the same resource
 * string, and the quick access key is F.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Enums;
using static Zaldaren.Instances;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonResourcesForumsCommand : BaseCommand
	{
		internal RibbonResourcesForumsCommand()
		{
			Shortcut = Shortcut.None;
			QuickAccessKey = "F";
			Image = StockResources.GetSharedImage( StockImages.Forums );
		}

		public override string Text => Resources.Forums;

		public override string ToolTipTitle => Resources.Forums;

		protected override void OnExecute( params object[] values )
		{
			InProductContent.OpenHelpLink( InProductContentId.Forums );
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
