/*
 * Applies an eyedropper-picked color to the marker label fill. After the base color handling runs,
 * the picked color is written to both MarkerLabelLastFillColor and LabelFillColor.
 */
using System;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands;

public sealed class EyeDropperMarkerLabelFillColorCommand : EyeDropperCommand
{
	internal EyeDropperMarkerLabelFillColorCommand()
	{
	}

	public override string ToolTipTitle => Resources.EyeDropperLabelFillToolTip;

	protected override void OnColorChanged(EventArgs e)
	{
		base.OnColorChanged(e);
		// Both writes share one undo group, so a single undo reverts them together.
		using (CommandBase.UndoManager.BeginUndoGrouping(Resources.EyeDropperLabelFillTransactionName))
		{
			exFormatterContext.MarkerLabelLastFillColor = base.Color;
			exFormatterContext.LabelFillColor = base.Color;
		}
	}
}
