/*
 * Wraps the SlideBaseContextArgs that SceneContext applies to each slide of a scene.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Context.Args;

internal sealed class SceneContextArgs
{
    [Description("Configure what properties about slides in this scene to include")]
    public SlideBaseContextArgs SlideBaseContextArgs { get; init; }
}
