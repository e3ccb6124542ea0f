namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines the built-in dial command to view and change the dial start value.
	/// </summary>
	public sealed class RibbonBuiltInDialStartValue : RibbonDialStartValue
	{
	}
}
