/*
 * Ribbon command that runs the command registered under the name "Close", with its own text and
 * close-area image.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
	using Slides = Zaldaren.Design.Properties;

	public sealed class CloseItemCommand : BaseCommand
	{
		internal CloseItemCommand()
		{
			Visible = true;
			Enabled = true;
			Image = StockResources.GetSharedImage(StockImages.CloseArea);
		}

		public override string Text => Slides.Resources.CloseItemCommandText;

		public override string ToolTipTitle => string.Empty;

		protected override void OnExecute(params object[] values) => 
			Command.GetCommand("Close").Execute();

		/// <summary>
		/// The constructor starts it enabled, but each update narrows that to being visible with a
		/// project open.
		/// </summary>
		protected override void OnUpdate() => Enabled = Visible && HasProject;
	}
}
