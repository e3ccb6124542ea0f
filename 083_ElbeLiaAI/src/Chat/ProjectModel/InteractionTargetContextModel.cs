/*
 * One interaction shape offered as a target, as produced by InteractionTargetContextBuilder.Build,
 * with a required id and name and an optional type name.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel
{
    internal sealed class InteractionTargetContextModel
    {
        [Description("Shape unique key for submitInteraction targetId.")]
        public required string Id { get; init; }

        [Description("Display name of the interaction shape.")]
        public required string Name { get; init; }

        [Description("Shape type name (e.g. MultipleChoiceInteraction).")]
        public string? TypeName { get; init; }
    }
}
