/*
 * Applies an eyedropper-picked color to the slider track outline. After the base color handling
 * runs, the picked color is written to both SliderTrackLastLineColor and TrackLineColor.
 */
using System;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands;

public sealed class EyeDropperTrackOutlineColorCommand : EyeDropperCommand
{
	internal EyeDropperTrackOutlineColorCommand()
	{
	}

	public override string ToolTipTitle => Resources.EyeDropperTrackOutlineToolTip;

	protected override void OnColorChanged(EventArgs e)
	{
		base.OnColorChanged(e);
		// Both writes share one undo group, so a single undo reverts them together.
		using (CommandBase.UndoManager.BeginUndoGrouping(Resources.EyeDropperTrackOutlineTransactionName))
		{
			exFormatterContext.SliderTrackLastLineColor = base.Color;
			exFormatterContext.TrackLineColor = base.Color;
		}
	}
}
