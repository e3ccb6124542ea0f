namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines the built-in dial command to view and change the dial end value.
	/// </summary>
	public sealed class RibbonBuiltInDialEndValue : RibbonDialEndValue
	{
	}
}
