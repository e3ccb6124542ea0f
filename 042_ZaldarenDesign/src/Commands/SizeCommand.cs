/*
 * Shows the size caption with the stock width image and the rotate tooltip title. It is always
 * visible and enabled, but executing it does nothing.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class SizeCommand : BaseCommand
	{
		internal SizeCommand()
		{
			Shortcut = System.Windows.Forms.Shortcut.None;
			Image = StockResources.GetSharedImage(StockImages.Width);
		}

        public override string Text => Resources.SizeCommandText;
        public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.RotateToolTip;

		protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
			Visible = true;
			Enabled = true;
		}
	}
}
