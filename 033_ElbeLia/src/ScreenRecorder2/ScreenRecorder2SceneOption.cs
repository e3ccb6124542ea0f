/*
 * Scene choice; a null Scene marks the create-new-scene option.
 */
using Zaldaren.Design;

namespace ElbeLia.ScreenRecorder2;

internal sealed record ScreenRecorder2SceneOption(IScene? Scene, string Name)
{
    public bool IsNewScene => Scene is null;
}
