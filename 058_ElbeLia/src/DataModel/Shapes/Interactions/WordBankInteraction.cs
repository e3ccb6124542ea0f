/*
 * A concrete, serializable word bank question that adds only a feature flag and an
 * experiment-candidate factory on top of the generic word bank base. The factory builds the
 * matching WordBankInteraction shape from ElbeLia.Shapes.Interactions out of the given XML and
 * context.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.Runtime.Serialization;
using ElbeLia.FeatureManifests;
using Zaldaren.Design.Ai.Internal;
using Zaldaren.Design.Ai.Special;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Global;
using Zaldaren.Design.Shapes;
using Zaldaren.Text.CasperJs;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    [Serializable]
    public sealed class WordBankInteraction : WordBankInteraction<WordBankInteractionShapeModel>
    {

        /// <summary>
        /// A new default instance starts from a new, empty model.
        /// </summary>
        public WordBankInteraction() : base(new WordBankInteractionShapeModel())
        {

        }

       

        public WordBankInteraction(WordBankInteractionShapeModel model) : base(model)
        {

        }

        private WordBankInteraction(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }


        protected override IFeature ScientistFeature
        {
            get
            {
                // WhichWordInteraction uses this same feature.
                return Features.ScientistWordBankInteractions;
            }
        }

        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new global::ElbeLia.Shapes.Interactions.WordBankInteraction(xelement, context);
        }
    }
}
