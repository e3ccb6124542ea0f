/*
 * Closes the generic drag-and-drop sequence interaction over its concrete shape model so it can be
 * constructed and serialized. It has constructors for a fresh model, a given model and
 * deserialization, and names the sequence-interactions feature.
 */
using Zaldaren.Configuration;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace ElbeLia.DataModel.Shapes.Interactions
{
	[System.Serializable]
    public sealed class SequenceDragDropInteraction :
        SequenceDragDropInteraction<SequenceDragDropInteractionShapeModel>, ISequenceDragDropInteractionShape
    {
        public SequenceDragDropInteraction()
            : base(new SequenceDragDropInteractionShapeModel())
        {
        }

        public SequenceDragDropInteraction(SequenceDragDropInteractionShapeModel model)
            : base(model)
        {
        }

        private SequenceDragDropInteraction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override IFeature ScientistFeature => Features.ScientistSequenceInteractions;

        /// <summary>
        /// Builds the same-named ElbeLia.Shapes drag-and-drop shape from the XML element and
        /// context.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new global::ElbeLia.Shapes.Interactions.SequenceDragDropInteraction(xelement, context);
        }
    }
}
