/*
 * Shows the about view with the main form as owner. The label is a resource format filled with the
 * product name, and the tooltip title reuses that same text.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using static Zaldaren.Instances;
using Zaldaren.Windows.Forms;
using static Zaldaren.Windows.Forms.Instances;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonResourcesAboutCommand : BaseCommand
	{
		public override string Text => string.Format( Resources.AboutX, Zaldaren.Instances.ProductInformation.AboutCommandProductName );

		public override string ToolTipTitle => Text;

		internal RibbonResourcesAboutCommand()
		{
			QuickAccessKey = "O";
			Shortcut = Shortcut.None;
			// Uses the application icon instead of a stock image.
			Image = ZaldarenApplication.Icon16;
		}

		protected override void OnExecute( params object[] values )
		{
			Zaldaren.Windows.Forms.Instances.AboutView.Show( MainForm );
		}

		/// <summary>
		/// Enabled and visible on every update, whether or not a project is open.
		/// </summary>
		protected override void OnUpdate()
		{
			Enabled = true;
			Visible = true;
		}
	}
}
