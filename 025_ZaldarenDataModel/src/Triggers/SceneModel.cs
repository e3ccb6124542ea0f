/*
 * Scene trigger data under "scene" with one optional guid for the scene to jump to, seeded from
 * TriggerDataModel defaults.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("scene")]
    public sealed class SceneModel : ModelLeafElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<SceneModel>(deep);
        }

        [Schema("jumpG"), NotRequired]
        public GuidValue JumpToSceneGuid { get; set; } = TriggerDataModel.Defaults.Scene.JumpToSceneGuid;
    }
}
