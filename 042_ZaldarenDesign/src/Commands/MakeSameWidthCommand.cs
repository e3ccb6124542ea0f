/*
 * Command that makes the selected shapes equal in width through Stage.SizeShapes with
 * SizeDirection.Width. It is enabled only when the formatter context holds more than one shape and
 * all of them can be sized.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands;

public sealed class MakeSameWidthCommand : BaseCommand
{
	internal MakeSameWidthCommand()
	{
        Shortcut = System.Windows.Forms.Shortcut.None;
		Image = StockResources.GetSharedImage(StockImages.SameWidth);
	}

	public override string Text => Design.Properties.Resources.MakeSameWidthCommandText;

	public override string ToolTipTitle => string.Empty;
	
	protected override void OnExecute(params object[] values)
	{
		Stage.SizeShapes(SizeDirection.Width);
	}

	protected override void OnUpdate()
	{
		Visible = true;
		Enabled = Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes.Count > 1;

		if (Enabled)
		{
			// The first shape without CanSize disables the command and ends the check early.
			foreach (IShape shape in Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes)
			{
				if (!shape.CanSize)
				{
					Enabled = false;
					return;
				}
			}

		}

	}
}
