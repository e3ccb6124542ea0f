/*
 * Ribbon command that removes the marker's audio by setting its audio asset to null inside one
 * undo group. It is enabled only when the formatter context reports audio on the marker.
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

public sealed class RibbonMarkerDeleteSoundCommand : Zaldaren.Design.Commands.BaseCommand
{
	public override string Text => ElbeLia.Properties.Resources.AndDeleteSound;
	public override string ToolTipTitle => ElbeLia.Properties.Resources.DeleteSoundFromMarker;

	#region IBaseCommand Members

	protected override void OnExecute(params object[] values)
	{
		using (UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.ClearMarkerSound))
		{
			exFormatterContext.MarkerAudioAsset = null;
		}
	}

	protected override void OnUpdate()
	{
		// Enablement uses MarkerHasAudio, whereas the action itself writes MarkerAudioAsset.
		this.Enabled = exFormatterContext.MarkerHasAudio;
		this.Visible = true;
	}

	#endregion

	private RibbonMarkerDeleteSoundCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.Delete16);
		Events = ProjectEvent.None;
	}
}
