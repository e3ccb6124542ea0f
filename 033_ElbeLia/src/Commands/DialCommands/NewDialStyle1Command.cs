using System.Diagnostics.CodeAnalysis;
using Zaldaren.Enums;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines a command for inserting dial #1 controls into the current slide.
	/// </summary>
	public class NewDialStyle1Command : NewDialControlCommand
	{
		/// <summary>
		/// Excluded from coverage because the constructor only chains to the base.
		/// </summary>
		[ExcludeFromCodeCoverage]
		internal NewDialStyle1Command() {}

		/// <inheritdoc />
		protected override DialStyle Style => DialStyle.Style1;
	}
}
