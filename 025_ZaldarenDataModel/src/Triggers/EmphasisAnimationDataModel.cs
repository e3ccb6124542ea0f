/*
 * Leaf data pairing a shape guid with an emphasis animation guid, both starting at Guid.Empty;
 * neither is marked NotRequired.
 */
using System;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("emphasisAnimationData")]
    public sealed class EmphasisAnimationDataModel : ModelLeafElement
    {
        [Schema("ShapeGuid")]
        public GuidValue ShapeGuid { get; set; }
            = Guid.Empty;

        [Schema("EmphasisAnimationGuid")]
        public GuidValue EmphasisAnimationGuid { get; set; }
            = Guid.Empty;

        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<EmphasisAnimationDataModel>(deep);
        }
    }
}
