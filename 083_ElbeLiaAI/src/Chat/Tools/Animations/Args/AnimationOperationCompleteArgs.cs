using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Animations.Args;

/// <summary>
/// Represents the arguments for an AnimationOperationComplated tool. This attribute defines the contract for a tool
/// that is invoked whenever an anmation operation has been completed on a slide. The data is used to update the UI. 
/// </summary>
sealed class AnimationOperationCompleteArgs
{
    /// <summary>
    /// The Id property of the slide affected by the animation operations. 
    /// </summary>
    [JsonRequired, Description("The Id property of the slide affected by the animation operations.")]
    public required string SlideId { get; init; }
}
