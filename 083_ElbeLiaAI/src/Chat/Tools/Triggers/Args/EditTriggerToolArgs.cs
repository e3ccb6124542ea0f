using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using ElbeLia.AI.Chat.Tools.Attributes;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Triggers.Args;

/// <summary>
/// Represents arguments to a trigger modification tool.
/// </summary>
internal sealed class EditTriggerToolArgs : IJqSlideToolArgs
{
	/// <summary>
	/// Gets or sets the id of the slide to edit the trigger on.
	/// </summary>
	[Description("The exact slide or slide layer id from context or currentSlide.id. Never a slide title, display name, or rootSlideName.")]
	public string? SlideId { get; set; }

	/// <summary>
	/// Gets or sets the query to be executed to update the trigger. Use jq notation.
	/// </summary>
	[Description("A jq query that selects triggers and computes the updates to apply. Properties must adhere to the associated schema for this property. Only include properties you want to change.")]
	[JqSchema(typeof(TriggerUpdateModel))]
	[JsonRequired]
	public required string JqQuery { get; set; }
}
