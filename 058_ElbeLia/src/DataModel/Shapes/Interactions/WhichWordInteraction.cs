/*
 * A concrete, serializable word bank question that supplies its own display name, type ID and
 * interaction type. It uses the same feature flag as the plain word bank. When asked for an
 * experiment candidate, it builds the matching WhichWordInteraction shape from
 * ElbeLia.Shapes.Interactions out of the given XML and context.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.AssetLibrary;
using Zaldaren.Design.Shapes.Extensions;
using Zaldaren.Design.Shapes.Themes;
using Zaldaren.Runtime.Serialization;
using ElbeLia.FeatureManifests;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Ai.Internal;
using Zaldaren.Design.Ai.Special;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Global;
using Zaldaren.Design.Triggers;
using ElbeLia.Shapes;
using Zaldaren.Text.CasperJs;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    [Serializable]
    public sealed class WhichWordInteraction : WordBankInteraction<WhichWordInteractionShapeModel>,
        IWhichWordInteractionShape
    {
        /// <summary>
        /// A new default instance starts from a new, empty model.
        /// </summary>
        public WhichWordInteraction() : base(new WhichWordInteractionShapeModel())
        {

        }

       

        public WhichWordInteraction(WhichWordInteractionShapeModel model) : base(model)
        {

        }

        /// <summary>
        /// Used only by serialization.
        /// </summary>
        private WhichWordInteraction(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        protected override string DefaultName
        {
            get { return Properties.CaptureResources.Resources.DefaultNameWhichWord; }
        }

        protected override string InteractionTypeId
        {
            get { return "Which Word"; }
        }

        public override InteractionType InteractionType
        {
            get { return InteractionType.WhichWord; }
        }


        protected override IFeature ScientistFeature
        {
            get
            {
                // Same feature as WordBankInteraction, so one flag controls both.
                return Features.ScientistWordBankInteractions;
            }
        }

        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            // Loads the candidate from the XML through its XElement and context constructor.
            return new global::ElbeLia.Shapes.Interactions.WhichWordInteraction(xelement, context);
        }
    }
}
