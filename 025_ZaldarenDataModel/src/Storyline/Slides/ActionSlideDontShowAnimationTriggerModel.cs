using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Triggers;

namespace Zaldaren.DataModel.Storyline.Slides
{
    [Schema("noShowAniTrig")]
    public sealed class ActionSlideDontShowAnimationTriggerModel : TriggerModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ActionSlideDontShowAnimationTriggerModel>(deep);
        }
    }
}
