/*
 * A leaf element stored as failure that holds two GUID links, one to a trigger and one to a layer
 * stored as g, both Guid.Empty until set.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel.SimpleTypes;
using System;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("failure")]
    public sealed class ResultsInteractionFailureModel : ModelLeafElement
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<ResultsInteractionFailureModel>(deep);

        [Schema("trigG")]
        public GuidValue TriggerGuid { get; set; } = Guid.Empty;

        [Schema("g")]
        public GuidValue LayerGuid { get; set; } = Guid.Empty;
    }
}
