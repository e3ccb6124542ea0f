/*
 * Ribbon button that adds a button shape and restyles it as a flat pill.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Enums;
using Zaldaren.Resources;
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPillButtonCommand : RibbonButtonCommand
{
	public override string Text => Zaldaren.Design.Properties.Resources.Pill;

	/// <summary>
	/// Takes the image region that starts at x 0, y 116 (2 × 58) and is 200 wide and 58 tall.
	/// </summary>
	protected override Rectangle ImageRectangle => new Rectangle(0, 58 * 2, 200, 58);

	protected override int TextTopOffset => 9;

	protected override bool ShouldDrawText => true;

	internal RibbonPillButtonCommand()
	{
	}

	protected override void OnAddShape(StageOperationEventArgs e)
	{
		base.OnAddShape(e);
		if (e.Shape is IButtonShape buttonShape)
		{
			// The style and the default appearance are applied with undo registration disabled, so
			// neither change is recorded as its own undo step.
			using (UndoManager.DisableUndoRegistration())
			{
				buttonShape.Style = ButtonStyle.PillFlat;
				buttonShape.SetDefaultShapeAppearance();
			}
		}
	}
}
