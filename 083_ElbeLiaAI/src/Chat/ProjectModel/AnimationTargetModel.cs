/*
 * Names one animation that can be referred to as a target, by id, kind and display name. All three
 * values are required and init-only, so they must be supplied at construction.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel
{
    internal sealed class AnimationTargetModel
    {
        [Description("OnAnimationComplete animationId: \"entrance\", \"exit\", or GetUniqueKey guid.")]
        public required string Id { get; init; }

        [Description("entrance, exit, emphasis, or motionPath.")]
        public required string Kind { get; init; }

        [Description("Display name: entrance/exit sentinel, emphasis type name, or motion path name.")]
        public required string Name { get; init; }
    }
}
