/*
 * Checkable toggle for whether the selected sound keeps playing across slides. Each run flips the
 * flag inside an undo group named after the command.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPlaySoundAcrossSlides : BaseCommand
{
	public override string Text => Zaldaren.Design.Properties.Resources.PlayAcrossSlides;

	public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.PlaySoundAcrossSlidesToolTip;

	internal RibbonPlaySoundAcrossSlides()
	{
		base.Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
		base.Enabled = false;
		base.Visible = true;
	}

	protected override void OnExecute(params object[] values)
	{
		using (CommandBase.UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.PlayAcrossSlides))
		{
			FormatterContext.PlayAllSound = !FormatterContext.PlayAllSound;
		}
		// Runs after the undo group has closed, so the new flag value is read.
		Update();
	}

	protected override void OnCheckChanged(System.EventArgs e)
	{
		Execute();
	}

	protected override void OnUpdate()
	{
		base.Visible = true;
		base.Enabled = BaseCommand.HasProject && FormatterContext.Sound != null;
		// Checked is forced off when there is no project or no selected sound.
		base.Checked = base.Enabled && FormatterContext.PlayAllSound;
	}
}
