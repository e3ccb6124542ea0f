/*
 * Reuses the shape outline command for pictures and changes only its label and tooltip text.
 */
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPictureBorderCommand : RibbonShapeOutlineCommand
{
	private RibbonPictureBorderCommand() {}
	
	public override string Text => Properties.Resources.PictureBorder;
		
	public override string ToolTipTitle => Properties.Resources.PictureBorderToolTipTitle;
}
