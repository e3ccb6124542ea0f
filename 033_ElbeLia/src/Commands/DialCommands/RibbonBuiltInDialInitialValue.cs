namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines the built-in dial command to view and change the dial initial value.
	/// </summary>
	public sealed class RibbonBuiltInDialInitialValue : RibbonDialInitialValue
	{
	}
}
