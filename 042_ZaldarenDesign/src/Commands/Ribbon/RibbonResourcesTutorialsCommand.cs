/*
 * Opens the tutorials in-product help content. The label uses a line-broken resource and the
 * tooltip title uses the plain one.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Enums;
using static Zaldaren.Instances;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonResourcesTutorialsCommand : BaseCommand
	{
		internal RibbonResourcesTutorialsCommand()
		{
			Shortcut = Shortcut.None;
			QuickAccessKey = "T";
			Image = StockResources.GetSharedImage( StockImages.Tutorial );
		}

		public override string Text => Resources.TutorialsNewLine;

		public override string ToolTipTitle => Resources.Tutorials;

		protected override void OnExecute( params object[] values )
		{
			InProductContent.OpenHelpLink( InProductContentId.Tutorials );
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
