/*
 * Ribbon command that clears the current marker's media in one undo group. It is enabled only
 * while the formatter context reports media on the marker, and it listens to no project events.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Ribbon.Items;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Ribbon.Popups;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;

namespace ElbeLia.Commands;

public sealed class RibbonMarkerClearMediaCommand : Zaldaren.Design.Commands.BaseCommand
{
	public override string Text => ElbeLia.Properties.Resources.AndDeleteMedia;
	public override string ToolTipTitle => ElbeLia.Properties.Resources.DeleteMediaFromMarkerToolTip;

	#region IBaseCommand Members

	protected override void OnExecute(params object[] values)
	{
		// Wrapping the clear in an undo group lets it be undone as one step, named with the
		// ClearMarkerMedia text.
		using (UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.ClearMarkerMedia))
		{
			exFormatterContext.ClearMarkerMedia();
		}
	}

	protected override void OnUpdate()
	{
		this.Enabled = exFormatterContext.MarkerHasMedia;
		Visible = true;
	}

	#endregion

	private RibbonMarkerClearMediaCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.Delete16);
		Events = ProjectEvent.None;
	}
}
