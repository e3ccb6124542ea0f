/*
 * Groups the argument sets for project-wide context, one for scenes and their slides and one for
 * master slides and layouts. Either may be null.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Context.Args;

internal sealed class ProjectContextArgs
{
    [Description("Configure what scene and slide properties to include for the project")]
    public SceneContextArgs SceneContextArgs { get; init; }

    [Description("Configure what properties about the project's master slides and their layouts to include")]
    public BaseLayoutContextArgs MasterSlideContextArgs { get; init; }
}
