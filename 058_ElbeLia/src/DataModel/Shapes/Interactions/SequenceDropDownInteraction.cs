/*
 * Closes the generic drop-down sequence interaction over its concrete shape model. It supplies
 * constructors for a fresh model, a given model and deserialization, and names the
 * sequence-interactions feature.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Design;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.DataModel.Shapes.Interactions
{
	[System.Serializable]
    public sealed class SequenceDropDownInteraction : SequenceDropDownInteraction<SequenceDropDownInteractionShapeModel>
    {
        public SequenceDropDownInteraction()
            : base(new SequenceDropDownInteractionShapeModel())
        {
        }

        public SequenceDropDownInteraction(SequenceDropDownInteractionShapeModel model)
            : base(model)
        {
        }

        private SequenceDropDownInteraction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override IFeature ScientistFeature => Features.ScientistSequenceInteractions;

        /// <summary>
        /// The global:: qualifier selects the ElbeLia.Shapes class of the same name, built from the
        /// XML element and context.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new global::ElbeLia.Shapes.Interactions.SequenceDropDownInteraction(xelement, context);
        }
    }
}
