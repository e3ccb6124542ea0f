/*
 * Applies an eyedropper-picked color to the marker label outline. After the base color handling
 * runs, the picked color is written to both MarkerLabelLastLineColor and LabelLineColor.
 */
using System;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands;

public sealed class EyeDropperMarkerLabelOutlineColorCommand : EyeDropperCommand
{
	internal EyeDropperMarkerLabelOutlineColorCommand()
	{
	}

	public override string ToolTipTitle => Resources.EyeDropperLabelOutlineToolTip;

	protected override void OnColorChanged(EventArgs e)
	{
		base.OnColorChanged(e);
		// Both writes share one undo group, so a single undo reverts them together.
		using (CommandBase.UndoManager.BeginUndoGrouping(Resources.EyeDropperLabelOutlineTransactionName))
		{
			exFormatterContext.MarkerLabelLastLineColor = base.Color;
			exFormatterContext.LabelLineColor = base.Color;
		}
	}
}
