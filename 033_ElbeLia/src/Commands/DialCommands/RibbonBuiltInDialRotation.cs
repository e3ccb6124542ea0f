namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines the built-in dial command to update the dial rotation.
	/// </summary>
	public sealed class RibbonBuiltInDialRotation : RibbonDialRotation
	{
	}
}
