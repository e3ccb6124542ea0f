/*
 * Settings ImportContext reads to place imported slides: a new named scene when InsertInNewScene
 * is true, otherwise after a slide in an existing scene.
 */
using Zaldaren.Design;

namespace ElbeLia.Import.Common;

public sealed class CreateSceneSettings
{
    public IScene Scene { get; set; }

    public ISlide InsertInExistingSceneAfter { get; set; }

    public bool InsertInNewScene { get; set; }

    public string NewSceneName { get; set; }
        
    public bool KeepSourceScenes { get; set; }
}
