/*
 * Scoring data wrapper for free-form choice models. It is built without an owner, since null is
 * passed to the base, and can be deserialized through its private ISerializable constructor.
 */
using System;
using System.Runtime.Serialization;

using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Design.DataModel.Shapes;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    [Serializable]
    public sealed class InteractionScoringData
        : ScoringData<InteractionFreeFormChoiceScoringDataModel>
    {
        public InteractionScoringData(
            InteractionFreeFormChoiceScoringDataModel model
        ) : base(null, model) { }

        private InteractionScoringData(
            SerializationInfo info,
            StreamingContext context
        ) : base(info, context) { }
    }
}
