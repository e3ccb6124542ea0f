namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines the built-in dial command to bind the dial to a variable.
	/// </summary>
	public sealed class RibbonBuiltInDialVariableCommand : RibbonDialVariableCommand
	{
	}
}
