using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Triggers.Args;

/// <summary>
/// Args for deleting a trigger.
/// </summary>
internal sealed class DeleteTriggerToolArgs
{
	/// <summary>
	/// Gets or sets the id of the slide the trigger is on.
	/// </summary>
	[Description("The Id property of the slide the trigger is on.")]
	[JsonRequired]
	public required string SlideId { get; init; }

	/// <summary>
	/// Gets or sets the id of the trigger to be deleted.
	/// </summary>
	[Description("The Id property of the trigger to be deleted.")]
	[JsonRequired]
	public required string TriggerId { get; init; }
}
