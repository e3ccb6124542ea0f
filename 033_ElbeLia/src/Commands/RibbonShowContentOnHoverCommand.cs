using System;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using ElbeLia.Design.UI.Ribbon;

namespace ElbeLia.Commands;

/// <summary>
/// Toggle command for whether a marker opens its label's whole content on hover rather than its
/// title alone; an audio-only marker opens no label, so it applies only to markers that show
/// content.
/// </summary>
public sealed class RibbonShowContentOnHoverCommand : Zaldaren.Design.Commands.BaseCommand
{
	public override string Text => ElbeLia.Properties.CaptureResources.Resources.ShowContentOnHover;
	public override string ToolTipTitle => ElbeLia.Properties.CaptureResources.Resources.ShowContentOnHover;

	protected override void OnExecute(params object[] values)
	{
	}

	/// <summary>
	/// The author's change is wrapped in an undo group that calls Update, so undo and redo refresh
	/// the checked state; a change that an update makes to follow the selection writes nothing.
	/// </summary>
	protected override void OnCheckChanged(EventArgs e)
	{
		if (IsUpdating)
		{
			return;
		}

		using (Zaldaren.Windows.Forms.CommandBase.UndoManager.BeginUndoGrouping
		(ElbeLia.Properties.CaptureResources.Resources.ShowContentOnHover, () => Update(null)))
		{
			exFormatterContext.MarkerShowContentOnHover = Checked;
		}
	}

	protected override void OnUpdate()
	{
		Enabled = HasProject && ProjectProvider.CurrentSlideBase != null && ProjectProvider.CurrentShapeState == null && Stage != null
			&& exFormatterContext.MarkerAudioOnly == BoolState.False;
		Visible = true;

		// Shows as unchecked while disabled, whatever the stored setting.
		Checked = Enabled && exFormatterContext.MarkerShowContentOnHover;
	}

	internal RibbonShowContentOnHoverCommand()
	{
		Enabled = true;
		Visible = true;
		Checked = false;

		Events = ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged;
	}
}
