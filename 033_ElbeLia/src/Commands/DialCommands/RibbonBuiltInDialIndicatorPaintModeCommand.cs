namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines the built-in dial command to choose how the rotation indicator is displayed.
	/// </summary>
	public class RibbonBuiltInDialIndicatorPaintModeCommand : RibbonDialIndicatorPaintModeCommand
	{
	}
}
