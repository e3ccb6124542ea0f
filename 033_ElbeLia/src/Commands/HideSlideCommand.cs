/*
 * Toggles whether the current slide is hidden, as one undoable step, and shows that state as the
 * command's check mark. The mark is refreshed on slide changes and shape-selection changes.
 */
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using ElbeLia.Shared;
using static ElbeLia.Shared.SR;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

public sealed class HideSlideCommand : BaseCommand
{
	public override string Text => Resources.HideNewLineSlide;

	public override string ToolTipTitle => Resources.HideSlideFromSceneToolTip;

	internal HideSlideCommand()
	{
		base.Shortcut = Shortcut.None;
		base.Image = GetSharedImage(SharedImages.RemoveWatermark);
		base.Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
		// Starts disabled until an update finds a project with a current slide.
		base.Enabled = false;
		base.QuickAccessKey = "H";
	}

	protected override void OnExecute(params object[] values)
	{
		using (CommandBase.UndoManager.BeginUndoGrouping(Resources.HideSlide))
		{
			// This is a toggle, so running it twice restores the slide; Update refreshes the check
			// mark straight away.
			ProjectProvider.CurrentSlide.Hidden = !ProjectProvider.CurrentSlide.Hidden;
			Update();
		}
	}

	protected override void OnUpdate()
	{
		base.Enabled = BaseCommand.HasProject && ProjectProvider.CurrentSlide != null;
		base.Visible = true;
		// The null test short-circuits first, so Hidden is read only when a current slide exists.
		base.Checked = ProjectProvider.CurrentSlide != null && base.Enabled && ProjectProvider.CurrentSlide.Hidden;
	}
}
