/*
 * Ribbon widget command that only hosts a progress bar; it has no text, no tooltip, and no execute
 * or update behavior. The bar is created on the first read of ProgressBar or Widget, which both
 * return that same instance. It is disposed and cleared when the command is disposed with
 * disposing set.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Design.Commands.Ribbon
{
	public sealed class RibbonProgressCommand : BaseCommand, IRibbonWidgetCommand
	{
		private RibbonProgressBar progressbar;

		internal RibbonProgressCommand()
		{
		}
	
		public override string Text => string.Empty;
	
		public override string ToolTipTitle => string.Empty;

		protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
		}

		public RibbonProgressBar ProgressBar => progressbar ?? (progressbar = new RibbonProgressBar());
	
		public WidgetBase Widget => ProgressBar;

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing && progressbar is not null)
			{
				progressbar.Dispose();
				progressbar = null;
			}
		}
	}
}
