/*
 * Ranking variant of sequence drag and drop, published as an unscored survey.
 * PublishAddChoicesCore adds, for each choice in order, its choice, its statement and a response
 * definition, and labels each statement with its 1-based rank. It then adds one survey answer with
 * an "other" evaluation statement, survey variables and feedback, and the sequence control
 * bindings.
 */
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Player;
using Zaldaren.DataModel.Scoring;
using Zaldaren.Scientist;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Shapes.Interactions;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Manifest;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Viewers.Controls;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.TabOrder;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Manifest;
using Zaldaren.DataModel.Scoring;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Globalization;
using Zaldaren.Player;
using Zaldaren.Scientist;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    [Serializable]
    public sealed class RankingDragDropInteraction : SequenceDragDropInteraction<RankingDragDropInteractionShapeModel>, IRankingDragDropInteractionShape
    {
        public RankingDragDropInteraction() : base(new RankingDragDropInteractionShapeModel())
        {
        }

        public RankingDragDropInteraction(RankingDragDropInteractionShapeModel model) : base(model)
        {
        }

#pragma warning disable CS0612 // Type or member is obsolete
        private RankingDragDropInteraction(SerializationInfo info, StreamingContext context) : base(info, context)
#pragma warning restore CS0612 // Type or member is obsolete
        {
        }

        protected override string DefaultName => CaptureResources.Resources.DefaultNameRankingDragAndDrop;

        protected override string InteractionTypeId => "Ranking Drag and Drop";

        public override InteractionType InteractionType => InteractionType.RankingDragDrop;

        public override void PublishAddChoicesCore(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj)
        {
            var rchoices = ChoiceShapes;

            var choiceid = "-1";
            var dragitemid = "-1";

            var statementid = "-1";
            var dropareaid = "-1";

            for (int _i = 0; _i < rchoices.Count; _i++)
            {
                PublishAddChoice(service, slide, interactionobj, stageObj, rchoices[_i], ref choiceid, ref dragitemid);
                // The two ref ids are passed in the order the base sequence method expects here;
                // the values they receive feed PublishAddResponseDefinition below.
                PublishAddStatement(service, slide, interactionobj, stageObj, rchoices[_i], ref dropareaid, ref statementid);

                // The first statement gets "1", the second "2", and so on; statement index _i must
                // match the statement added in this pass.
                interactionobj.Statements[_i].LMSText = (_i + 1).ToString();

                PublishAddResponseDefinition(dragitemid, dropareaid, interactionobj);
            }

            // ranking: needs a sequence container, but doesn't seem to have acknowledge or auto-acknowledge buttons that do anything.
            bwAnswer answer = PublishAddAnswer(interactionobj, 0, eStatusType.Survey, UniqueKey);
            // A single answer for the whole interaction, worth 0 points with Survey status and
            // keyed by the interaction's UniqueKey; Evaluate must already exist after
            // PublishAddAnswer.
            answer.Evaluate.AddStatement(new bwEvalStatementOther());

            AdjustVars(answer, slide, 0, eStatusType.Survey);

            AddSurveyFeedback(answer, slide);

            // The sequence control reuses the stage object's tab index and tab-enabled state.
            PublishSequenceControlAndBindings(service, slide, interactionobj, stageObj.TabIndex, stageObj.TabEnabled);
        }

        protected override IFeature ScientistFeature => Features.ScientistSequenceInteractions;

        /// <summary>
        /// Builds the ElbeLia.Shapes counterpart of this interaction from the given XML and
        /// context.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new ElbeLia.Shapes.Interactions.RankingDragDropInteraction(xelement, context);
        }
    }
}
