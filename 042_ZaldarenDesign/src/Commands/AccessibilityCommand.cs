using Zaldaren.Design.UI;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Opens the size and position dialog on its accessibility tab for the selected objects (the
/// timeline's context menu offers it).
/// </summary>
public sealed class AccessibilityCommand : BaseCommand
{
	internal AccessibilityCommand()
	{
		Shortcut = System.Windows.Forms.Shortcut.None;
	}

	public override string Text => Design.Properties.Resources.AccessibilityCommandText;

	public override string ToolTipTitle => string.Empty;

	protected override void OnExecute(params object[] values)
	{
		SizeAndPosition.Show(Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes, typeof(AccessibilityTab));
	}

	protected override void OnUpdate()
	{
		Visible = true;
		Enabled = Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes.Count > 0;
	}
}
