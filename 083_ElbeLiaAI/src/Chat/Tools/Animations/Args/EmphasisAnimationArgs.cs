using TriggerModel = ElbeLia.AI.Chat.ProjectModel.Triggers.TriggerModel;
using System.ComponentModel;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.ProjectModel.Triggers;

namespace ElbeLia.AI.Chat.Tools.Animations.Args;

/// <summary>
/// Represents the parameters for an emphasis animation, including the shape to which the animation is applied and the
/// animation properties to set. This class is used to specify the target shape and animation details for the AddOrUpdateEmphasisAnimationTool.
/// 
/// The <see cref="AnimationArgsBase.NameOrId"/> property is required to identify the target shape, and an Id is needed to update names.
/// Always include the <see cref="AnimationArgsBase.SlideId"/> property with
/// the id of the slide that the shape belongs to.
/// </summary>
class EmphasisAnimationArgs : AnimationArgsBase
{
    /// <summary>
    /// The emphasis animation properties to create or update.
    /// Always include the Id property if updating an existing animation
    /// </summary>
    [Description("The emphasis animation properties to create or update. Always include the Id property if updating an existing animation")]
    public EmphasisAnimationModel? EmphasisAnimation { get; init; }

    /// <summary>
    /// Any changes to make to the trigger that executes the emphasis animation.
    /// When creating a new emphasis animation, leaving this null will create an on click trigger.
    /// Always include the Id property if updating an existing trigger
    /// </summary>
    [Description("Any changes to make to the trigger that executes the emphasis animation. When creating a new emphasis animation, leaving this null will create an on click trigger. Always include the Id property if updating an existing trigger")]
    public TriggerModel? Trigger { get; init; }
}
