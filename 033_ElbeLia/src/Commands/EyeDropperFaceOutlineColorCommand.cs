/*
 * Applies an eyedropper-picked color to the dial face outline. After the base color handling runs,
 * the picked color is written to both DialFaceLastLineColor and DialFaceLineColor.
 */
using System;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands;

public sealed class EyeDropperFaceOutlineColorCommand : EyeDropperCommand
{
	public override string ToolTipTitle => Resources.EyeDropperFaceOutlineToolTip;

	internal EyeDropperFaceOutlineColorCommand()
	{
	}

	protected override void OnColorChanged(EventArgs e)
	{
		base.OnColorChanged(e);
		// One undo group wraps both writes, so a single undo reverts them together.
		using (CommandBase.UndoManager.BeginUndoGrouping(Resources.EyeDropperFaceOutlineTransactionName))
		{
			exFormatterContext.DialFaceLastLineColor = base.Color;
			exFormatterContext.DialFaceLineColor = base.Color;
		}
	}
}
