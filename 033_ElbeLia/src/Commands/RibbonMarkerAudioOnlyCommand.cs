/*
 * Checkable ribbon command that toggles the marker's audio-only flag in the formatter context. The
 * checked state maps to BoolState.False and unchecked to BoolState.True, both when reading the
 * flag in OnUpdate and when writing it in OnCheckChanged. Every update and check change also
 * refreshes the RibbonShowContentOnHover command.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Items;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using ElbeLia.Design.UI.Ribbon;

namespace ElbeLia.Commands;

public sealed class RibbonMarkerAudioOnlyCommand : Zaldaren.Design.Commands.BaseCommand
{
	public override string Text => ElbeLia.Properties.Resources.AudioOnly;
	public override string ToolTipTitle => ElbeLia.Properties.Resources.AudioOnlyToolTip;

	#region IToolbarCommand Members

	protected override void OnExecute(params object[] values)
	{
	}

	protected override void OnCheckChanged(EventArgs e)
	{
		// Pending slide-view edits are committed before the undo group opens. The lambda handed to
		// the group calls Update(null), which recomputes Checked from the stored flag.
		SlideView?.Commit(false, true);
		using (Zaldaren.Windows.Forms.CommandBase.UndoManager.BeginUndoGrouping
		(ElbeLia.Properties.Resources.AudioOnly, () => Update(null)))
		{
			exFormatterContext.MarkerAudioOnly = Checked ? BoolState.False : BoolState.True;
		}

		Command.GetCommand("RibbonShowContentOnHover").Update(null);
	}

	protected override void OnUpdate()
	{
		Enabled =HasProject && ProjectProvider.CurrentSlideBase != null && ProjectProvider.CurrentShapeState == null && Stage != null;
		Visible = true;

		// Checked is false whenever the command is disabled, whatever the stored flag holds.
		Checked = Enabled && exFormatterContext.MarkerAudioOnly == BoolState.False;
		Command.GetCommand("RibbonShowContentOnHover").Update(null);
	}

	#endregion

	internal RibbonMarkerAudioOnlyCommand()
	{
		Enabled = true;
		Visible = true;
		Checked = false;

		Events = ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged;
		QuickAccessKey = "S";
	}
}
