using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Toggle that loops the selected sound.
/// </summary>
public sealed class RibbonLoopSound : BaseCommand
{
	public override string Text => Zaldaren.Design.Properties.Resources.Loop;

	public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.LoopSoundToolTip;

	internal RibbonLoopSound()
	{
		base.Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
		base.Enabled = false;
		base.Visible = true;
	}

	protected override void OnExecute(params object[] values)
	{
		// The toggle is one undo step, named after the command.
		using (CommandBase.UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.Loop))
		{
			FormatterContext.LoopSound = !FormatterContext.LoopSound;
		}
		Update();
	}

	protected override void OnUpdate()
	{
		base.Visible = true;
		base.Enabled = BaseCommand.HasProject && FormatterContext.Sound != null;
		// A disabled button never shows as checked; the check only shows the state (a click runs OnExecute).
		base.Checked = base.Enabled && FormatterContext.LoopSound;
	}
}
