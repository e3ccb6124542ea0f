/*
 * Marker variant of the shape fill command with its own text and tooltip. Before its popup opens
 * it lets the base prepare, then selects the marker in the formatter context.
 */
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Ribbon;
using ElbeLia.Design.UI.Ribbon;

namespace ElbeLia.Commands;

public sealed class RibbonMarkerFillCommand : RibbonShapeFillCommand
{
	public override string Text => ElbeLia.Properties.Resources.MarkerFill;
	public override string ToolTipTitle => ElbeLia.Properties.Resources.MarkerFillToolTip;

	#region IDropDownCommand Members

	protected override void OnBeforePopup(BeforePopupEventArgs e)
	{
		base.OnBeforePopup(e);
		exFormatterContext.SelectMarker();
	}

	#endregion Implements Methods

	private RibbonMarkerFillCommand()
	{
	}
}
