/*
 * Result-slide insert command whose only change is reporting the Blank result slide type.
 */
using Zaldaren.Design.Publish;
using Zaldaren.Enums;

namespace ElbeLia.Commands;

public sealed class InsertBlankResultSlideCommand : InsertResultSlideCommand
{
	protected override ResultSlideType ResultType => ResultSlideType.Blank;

	internal InsertBlankResultSlideCommand()
	{
	}
}
