/*
 * Ungroups shapes on the current slide base, bound to Ctrl+Shift+G, and is enabled only when some
 * shape in the formatter context can be ungrouped.
 */
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	using Slides = Zaldaren.Design.Properties;

	public sealed class UngroupCommand : BaseCommand
	{
		internal UngroupCommand()
		{
			Shortcut = Shortcut.CtrlShiftG;
			Image = StockResources.GetSharedImage(StockImages.BoxShrink);
		}

		public override string Text => Slides.Resources.UngroupCommandText;

		public override string ToolTipTitle => Resources.Properties.Resources.UnGroupToolTip;

		protected override void OnExecute(params object[] values) =>
			ProjectProvider.CurrentSlideBase.Shapes.Ungroup();

		protected override void OnUpdate()
		{
			Visible = true;
			// Starting disabled means an empty selection, or one with no ungroupable shape, leaves
			// it off; the scan returns at the first match.
			Enabled = false;
			var shapes = FormatterContext.Shapes;
			if (shapes.Count > 0)
			{
				foreach (var shape in shapes)
				{
					if (shape.CanUngroup)
					{
						Enabled = true;
						return;
					}
				}
			}
		}
	}
}
