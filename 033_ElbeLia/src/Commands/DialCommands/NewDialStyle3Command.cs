using Zaldaren.Enums;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines a command for inserting dial #3 controls into the current slide.
	/// </summary>
	public class NewDialStyle3Command : NewDialControlCommand
	{
		/// <inheritdoc />
		protected override DialStyle Style => DialStyle.Style3;
	}
}
