/*
 * Applies an eyedropper-picked color to marker icons. After the base color handling runs, the
 * picked color is written to both LastMarkerIconColor and MarkerIconColor.
 */
using System;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands;

public sealed class EyeDropperMarkerIconColorCommand : EyeDropperCommand
{
	internal EyeDropperMarkerIconColorCommand()
	{
	}

	public override string ToolTipTitle => Resources.EyeDropperMarkerIconColorToolTip;

	protected override void OnColorChanged(EventArgs e)
	{
		base.OnColorChanged(e);
		// Both writes share one undo group, so a single undo reverts them together.
		using (CommandBase.UndoManager.BeginUndoGrouping(Resources.EyeDropperMarkerIconColorTransactionName))
		{
			exFormatterContext.LastMarkerIconColor = base.Color;
			exFormatterContext.MarkerIconColor = base.Color;
		}
	}
}
