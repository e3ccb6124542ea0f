/*
 * Defines a button shape whose kind is a result-button value and whose default label is the
 * player's known string for that kind. The string-table button base uses that label to tell
 * whether the user changed the text. Shapes that sit in a state delegate their kind to the owning
 * shape. The static GetResultButtonText is public, so callers can get the same label without a
 * shape instance.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using System;
using Zaldaren.DataModel.Attributes;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.IO;
using Zaldaren.Design.Shapes;
using Zaldaren.Runtime.Serialization;
using System.Runtime.Serialization;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Runtime.Serialization.Xml;
using Zaldaren.DataModel.Storyline.Shapes.Simple.Buttons;
using Zaldaren.Configuration;
using ElbeLia.DataModel.Serialization;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Shapes.Simple.Buttons;
using System.Xml.Linq;

namespace ElbeLia.DataModel.Shapes.Simple.Buttons
{
    [Serializable]
    public sealed class ResultButtonShape : StringTableButtonShape<ResultButtonShapeModel>, IResultButtonShape
    {
        private static class SerializationConstants
        {
            public const string ResultButtonType = "resultbuttontype";
        }

        public ResultButtonShape()
            : base(new ResultButtonShapeModel())
        {
        }

        public ResultButtonShape(ResultButtonShapeModel model) : base(model)
        {
        }

        private ResultButtonShape(SerializationInfo info, StreamingContext context)
           : base(info, context)
        {
        }

        /// <summary>
        /// The base initialises with the slide first. Only then is the kind stored in the model.
        /// </summary>
        public void Initialize(ISlideBase slide, ResultButtons buttontype)
        {
            base.Initialize(slide);
            Model.ResultButtonType = buttontype;
        }

        public ResultButtons ResultButtonType
        {
            get
            {
                // As with the other string-table buttons, a state's copy reads the kind from its
                // owner so all states agree.
                if (Slide is IShapeState state)
                {
                    return (state.Shape as IResultButtonShape).ResultButtonType;
                }
                else
                {
                    return Model.ResultButtonType;
                }
            }
        }

        protected override string GetStringTablePlainText()
        {
            return GetResultButtonText(ResultButtonType);
        }

        /// <summary>
        /// Looks up the metadata attached to the enum value and then asks the current project's
        /// player data for the localized string. With no player data it returns an empty string, so
        /// the base compares the user's text with "" and any non-empty label counts as set.
        /// </summary>
        public static string GetResultButtonText(ResultButtons buttonType)
        {
            var playerFrameData = ProjectProvider.Current.PlayerData;
            if(playerFrameData != null)
            {
                var resultButton = ResultButtonsAttribute.GetResultButton(buttonType);
                return playerFrameData.GetKnownString(resultButton.PlayerString);
            }

            return String.Empty;
        }

        protected override bool LegacySetObjectData(System.Runtime.Serialization.SerializationEntry entry, IFormatterConverter c, System.Runtime.Serialization.StreamingContext context)
        {
            // Entries the base recognises stop the chain here, and only then is the result-button
            // key tried.
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            if (entry.GetEnumValue<ResultButtons>(SerializationConstants.ResultButtonType, Model.ResultButtonType))
            {
                return true;
            }

            return false;
        }

        protected override IFeature ScientistFeature => Features.ScientistButtons;

        /// <summary>
        /// The candidate is an XML-backed shape of the same kind, which the experiment compares
        /// with this one.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new ElbeLia.Shapes.Interactions.ResultButtonShape(xelement, context);
        }
    }
}
