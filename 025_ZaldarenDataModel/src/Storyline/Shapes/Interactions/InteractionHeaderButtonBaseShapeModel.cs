/*
 * Abstract button base that adds a GUID link to an interaction, empty by default, and makes each
 * concrete subclass supply its own clone.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel.Design.Shapes.Simple.Buttons;
using Zaldaren.DataModel.SimpleTypes;
using System;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    public abstract class InteractionHeaderButtonBaseShapeModel : ButtonShapeModel
    {
        [Schema("intrG")]
        public GuidValue InteractionGuid { get; set; } = System.Guid.Empty;

        protected abstract override ModelElement CloneModel(bool deep);
    }
}
