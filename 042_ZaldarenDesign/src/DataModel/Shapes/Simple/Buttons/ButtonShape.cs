/*
 * A plain button shape bound to a ButtonShapeModel, created either with a fresh model, around a
 * given one, or through the private serialization constructor. Under the ScientistButtons feature
 * it supplies the Zaldaren.Design.Shapes button type built from XML as its experiment candidate.
 */
using System;
using Zaldaren.Configuration;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.DataModel.Design.Shapes.Simple.Buttons;
using Zaldaren.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Buttons
{
    [Serializable]
    public sealed class ButtonShape : ButtonShape<ButtonShapeModel>
    {
        public ButtonShape()
            : base(new ButtonShapeModel())
        {
        }

        public ButtonShape(ButtonShapeModel model) : base(model)
        {
        }

        #region -- Serialization

        private ButtonShape(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        #endregion        

        #region Scientist

        protected override IFeature ScientistFeature => Features.ScientistButtons;

        /// <summary>
        /// The candidate is built from the same XML element and context that are passed in.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new Zaldaren.Design.Shapes.Simple.Buttons.ButtonShape(xelement, context);
        }

        #endregion
    }
}
