namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPictureEffectsCommand : RibbonShapeEffectsCommand
{
	/// <summary>
	/// Reuses shape effects, with picture-specific labels.
	/// </summary>
	private RibbonPictureEffectsCommand() { }
	
	/// <summary>
	/// gets the text for this command.
	/// </summary>
	/// <value></value>
	public override string Text => Properties.Resources.PictureEffects;
		
	public override string ToolTipTitle => Properties.Resources.PictureEffectsToolTipTitle;
}
