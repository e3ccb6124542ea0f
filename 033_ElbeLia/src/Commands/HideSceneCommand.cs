/*
 * Toggles whether the current scene is hidden, as one undoable step, and shows that state as the
 * command's check mark. Updates are driven by scene-change and shape-selection-change events.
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

public sealed class HideSceneCommand : BaseCommand
{
	public override string Text => Resources.HideNewLineScene;

	public override string ToolTipTitle => Resources.HideSceneToolTip;

	internal HideSceneCommand()
	{
		base.Shortcut = Shortcut.None;
		base.Image = GetSharedImage(SharedImages.RemoveWatermark);
		base.Events = ProjectEvent.CurrentSceneChanged | ProjectEvent.ShapeSelectionChanged;
		// Starts disabled until an update finds a project with a current scene.
		base.Enabled = false;
		base.QuickAccessKey = "HS";
	}

	protected override void OnExecute(params object[] values)
	{
		using (CommandBase.UndoManager.BeginUndoGrouping(Resources.HideScene))
		{
			// Flipping rather than setting makes a second run undo the first; calling Update
			// inside the group refreshes the check mark at once.
			ProjectProvider.CurrentScene.Hidden = !ProjectProvider.CurrentScene.Hidden;
			Update();
		}
	}

	protected override void OnUpdate()
	{
		base.Enabled = BaseCommand.HasProject && ProjectProvider.CurrentScene != null;
		base.Visible = true;
		// With no current scene, the check mark is cleared instead of reading Hidden.
		if (ProjectProvider.CurrentScene != null)
		{
			base.Checked = base.Enabled && ProjectProvider.CurrentScene.Hidden;
		}
		else
		{
			base.Checked = false;
		}
	}
}
