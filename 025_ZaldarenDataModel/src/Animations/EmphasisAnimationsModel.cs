/*
 * List element emphAnims. Its ChildElementInfo attributes name the grow, pulse, shake, shrink and
 * teeter emphasis kinds as child types. Cloning returns another EmphasisAnimationsModel, deep or
 * shallow as asked.
 */
using Zaldaren.DataModel.Animations.Emphasis;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Animations
{
    [ChildElementInfo(typeof(GrowEmphasisAnimationModel))]
    [ChildElementInfo(typeof(PulseEmphasisAnimationModel))]
    [ChildElementInfo(typeof(ShakeEmphasisAnimationModel))]
    [ChildElementInfo(typeof(ShrinkEmphasisAnimationModel))]
    [ChildElementInfo(typeof(TeeterEmphasisAnimationModel))]
    [Schema("emphAnims")]
    public sealed class EmphasisAnimationsModel : ModelListElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<EmphasisAnimationsModel>(deep);
        }

        public EmphasisAnimationsModel() { }

    }
}
