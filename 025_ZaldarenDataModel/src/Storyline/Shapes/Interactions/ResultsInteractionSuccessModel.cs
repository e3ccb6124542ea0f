/*
 * Mirrors the failure element under the schema name success: a leaf with a trigger GUID and a
 * layer GUID stored as g, both starting as Guid.Empty.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel.SimpleTypes;
using System;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("success")]
    public sealed class ResultsInteractionSuccessModel : ModelLeafElement
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<ResultsInteractionSuccessModel>(deep);

        [Schema("trigG")]
        public GuidValue TriggerGuid { get; set; } = Guid.Empty;

        [Schema("g")]
        public GuidValue LayerGuid { get; set; } = Guid.Empty;
    }
}
