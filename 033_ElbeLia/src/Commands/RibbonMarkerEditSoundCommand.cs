/*
 * Ribbon command that opens the marker's audio asset in its editor and records the outcome as an
 * undoable change. It is enabled only while an asset is present.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using Zaldaren.Ribbon.Items;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Ribbon.Popups;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;

namespace ElbeLia.Commands;

public sealed class RibbonMarkerEditSoundCommand : Zaldaren.Design.Commands.BaseCommand
{
	public override string Text => ElbeLia.Properties.Resources.AndAudioEditorDotDotDot;
	public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.AudioEditorToolTip;

	#region IBaseCommand Members

	protected override void OnExecute(params object[] values)
	{
		IAudioAsset audio = exFormatterContext.MarkerAudioAsset;
		if (audio == null)
		{
			// With no asset there is nothing to edit; OnUpdate also disables the command in this
			// case.
			return;
		}

		bool remove = false;
		// Edit signals removal through its out flag. Removal wins over any returned asset.
		// Otherwise a non-null result replaces the current asset, and a null result leaves the
		// marker unchanged with no undo group opened.
		IAudioAsset result = audio.Edit(out remove);

		if (remove)
		{
			using (UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.ClearSound))
			{
				exFormatterContext.MarkerAudioAsset = null;
			}
		}
		else if (result != null)
		{
			using (UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.SoundEdit))
			{
				exFormatterContext.MarkerAudioAsset = result;
			}
		}
	}

	protected override void OnUpdate()
	{
		this.Visible = true;
		this.Enabled = exFormatterContext.MarkerAudioAsset != null;
	}

	#endregion

	private RibbonMarkerEditSoundCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.Audio16);
	}
}
