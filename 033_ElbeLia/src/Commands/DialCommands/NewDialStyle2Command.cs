using Zaldaren.Enums;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines a command for inserting dial #2 controls into the current slide.
	/// </summary>
	public class NewDialStyle2Command : NewDialControlCommand
	{
		/// <inheritdoc />
		protected override DialStyle Style => DialStyle.Style2;
	}
}
