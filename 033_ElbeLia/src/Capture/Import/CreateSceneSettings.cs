/*
 * Plain holder for scene-insertion choices: a target scene, a new-scene flag and name, or a
 * preceding slide.
 */
using Zaldaren.Design;

namespace ElbeLia.Capture.Import
{
    public sealed class CreateSceneSettings
    {
        public IScene Scene { get; set; }

        public bool InsertInNewScene { get; set; }

        public ISlide InsertInExistingSceneAfter { get; set; }

        public string NewSceneName { get; set; }
    }
}
