/*
 * A trigger stored under its own schema name and held by ActionSlideModel as ShowAnimationTrigger;
 * it adds only a typed clone.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Triggers;

namespace Zaldaren.DataModel.Storyline.Slides
{
    [Schema("showAniTrig")]
    public sealed class ActionSlideShowAnimationTriggerModel : TriggerModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ActionSlideShowAnimationTriggerModel>(deep);
        }
    }
}
