/*
 * Applies an eyedropper-picked color to the slider track fill. After the base color handling runs,
 * the picked color is written to both SliderTrackLastFillColor and TrackFillColor.
 */
using System;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands;

public sealed class EyeDropperTrackFillColorCommand : EyeDropperCommand
{
	internal EyeDropperTrackFillColorCommand()
	{
	}

	public override string ToolTipTitle => Resources.EyeDropperTrackFillToolTip;

	protected override void OnColorChanged(EventArgs e)
	{
		base.OnColorChanged(e);
		// Both writes share one undo group, so a single undo reverts them together.
		using (CommandBase.UndoManager.BeginUndoGrouping(Resources.EyeDropperTrackFillTransactionName))
		{
			exFormatterContext.SliderTrackLastFillColor = base.Color;
			exFormatterContext.TrackFillColor = base.Color;
		}
	}
}
