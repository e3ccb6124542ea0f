/*
 * Command that opens the size-and-position dialog for the formatter context's shapes with no tab
 * specified. It is enabled when at least one shape is selected.
 */
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands;

public sealed class MoreSizeOptionsCommand : BaseCommand
{
	internal MoreSizeOptionsCommand()
	{
        Shortcut = System.Windows.Forms.Shortcut.None;
	}

	public override string Text => Design.Properties.Resources.MoreSizeOptionsCommandText;

	public override string ToolTipTitle => string.Empty;

	protected override void OnExecute(params object[] values)
	{
		// Null is passed where the rotation command passes a tab type, so no tab is requested
		// here.
		Zaldaren.Design.UI.SizeAndPosition.Show(Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes, null);
	}

	protected override void OnUpdate()
	{
		Visible = true;
		Enabled = Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes.Count > 0;
    }
}
