namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines the built-in dial command to update the dial update action.
	/// </summary>
	public sealed class RibbonBuiltInDialUpdateActionCommand : RibbonDialUpdateActionCommand
	{
	}
}
