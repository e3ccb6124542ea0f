/*
 * Defines a button shape whose kind is a feedback-button value and whose default label comes from
 * feedback-button text. It builds on the string-table button base, which compares the shape's text
 * with GetStringTablePlainText to tell custom text from default text. Shapes that sit in a state
 * read their kind from the owning shape, so every state reports the same kind. Legacy
 * deserialization lets the base consume an entry before trying this class's own key.
 */
using Zaldaren.Configuration;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design;
using Zaldaren.DataModel.Storyline.Shapes.Simple.Buttons;
using Zaldaren.Design.Globalization.TextProcessing;
using Zaldaren.Design.IO;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Runtime.Serialization;
using ElbeLia.DataModel.Serialization;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Simple.Buttons;
using System;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization.Xml;

namespace ElbeLia.DataModel.Shapes.Simple.Buttons
{
   
    [Serializable]
    public sealed class FeedBackButtonShape : StringTableButtonShape<FeedbackButtonShapeModel>, IFeedBackButtonShape
    {
        private static class SerializationConstants
        {
            public const string FeedbackButtonType = "feedbackbuttontype";
        }

        public FeedBackButtonShape() : base(new FeedbackButtonShapeModel())
        {
        }

        public FeedBackButtonShape(FeedbackButtonShapeModel model) : base(model)
        {
        }

        private FeedBackButtonShape(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
           : base(info, context)
        {
        }

        /// <summary>
        /// Calls the base first, so the slide is attached before the kind is written into the
        /// model.
        /// </summary>
        public void Initialize(ISlideBase slide, FeedBackButtons buttonType)
        {
            base.Initialize(slide);
            Model.FeedbackButtonType = buttonType;
        }

        public FeedBackButtons FeedbackButtonType
        {
            get
            {
                // A shape living inside a state takes its kind from the owning shape instead of
                // its own model.
                if (Slide is IShapeState state)
                {
                    return (state.Shape as IFeedBackButtonShape).FeedbackButtonType;
                }
                else
                {
                    return Model.FeedbackButtonType;
                }
            }
        }

        /// <summary>
        /// Gives the base class the default label for this kind, so it can decide whether the user
        /// has replaced the text.
        /// </summary>
        protected override string GetStringTablePlainText()
        {
            return InteractionBase.GetFeedbackButtonText(FeedbackButtonType);
        }

        private FeedBackButtons FeedBackButtonType
        {
            get { return Model.FeedbackButtonType; }
            set { Model.FeedbackButtonType = value; }
        }

        protected override bool LegacySetObjectData(System.Runtime.Serialization.SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, System.Runtime.Serialization.StreamingContext context)
        {
            // The base gets the first chance at each entry. A true result from either step means
            // the entry was handled here.
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            if (entry.GetEnumValue<FeedBackButtons>(SerializationConstants.FeedbackButtonType, Model.FeedbackButtonType))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Turns on the placeholder-on-delete behaviour, which the string-table base turns off for
        /// its other buttons.
        /// </summary>
        protected override bool AddPlaceholderOnDelete => true;

        protected override IFeature ScientistFeature => Features.ScientistButtons;

        /// <summary>
        /// Builds the XML-backed counterpart of this shape, which the experiment compares against
        /// this one.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new ElbeLia.Shapes.Simple.Buttons.FeedBackButtonShape(xelement, context);
        }
    }
}
