/*
 * A drawing shape stored as intrHeader that carries a GUID link to its interaction, Guid.Empty
 * until set, and clones as its own type.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel.Design.Shapes.Simple;
using Zaldaren.DataModel.SimpleTypes;
using System;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("intrHeader")]
    public sealed class InteractionHeaderShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<InteractionHeaderShapeModel>(deep);

        [Schema("intrG")]
        public GuidValue InteractionGuid { get; set; } = System.Guid.Empty;
    }
}
