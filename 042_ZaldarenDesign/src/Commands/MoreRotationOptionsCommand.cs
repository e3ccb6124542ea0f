/*
 * Command that opens the size-and-position dialog for the shapes in the formatter context, with
 * SizeTab requested as the tab. It is enabled whenever at least one shape is selected.
 */
using Zaldaren.Design.Toolbox.Tools;
using Zaldaren.Design.UI;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands;

public sealed class MoreRotationOptionsCommand : BaseCommand
{
	internal MoreRotationOptionsCommand()
	{
        Shortcut = System.Windows.Forms.Shortcut.None;
	}

	public override string Text => Design.Properties.Resources.MoreRotationOptionsCommandText;

	public override string ToolTipTitle => string.Empty;

	protected override void OnExecute(params object[] values)
	{
		// Passing typeof(SizeTab) requests that tab when the dialog opens.
		Zaldaren.Design.UI.SizeAndPosition.Show(Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes, typeof(SizeTab));
	}

	protected override void OnUpdate()
	{
		Visible = true;
		Enabled = Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes.Count > 0;
    }
}
