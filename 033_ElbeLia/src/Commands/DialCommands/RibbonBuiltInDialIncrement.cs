namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines the built-in dial command to update the dial increment.
	/// </summary>
	public sealed class RibbonBuiltInDialIncrement : RibbonDialIncrement
	{
	}
}
