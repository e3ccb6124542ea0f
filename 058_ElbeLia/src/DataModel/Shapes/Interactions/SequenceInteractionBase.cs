/*
 * Shared base for sequencing questions. Shuffle is fixed on and cannot be switched off from
 * outside, and the question is always tracked. PublishAddChoicesCore publishes each choice in
 * order with its choice and statement. It builds one passing answer that pairs every statement
 * with its choice, and it sets up scoring and correct-answer feedback once, on the first choice.
 * Subclasses plug in through PublishAddResponseDefinition and PublishSequenceControlAndBindings,
 * which are empty here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Design;
using Zaldaren.Design.AssetLibrary;
using Zaldaren.Design.DataModel.Properties;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Services;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Extensions;
using Zaldaren.Design.Shapes.Interactions;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Globalization;
using Zaldaren.Global;
using ElbeLia.Global;
using Zaldaren.Text.Azure.CognitiveServices;
using Zaldaren.Design.Triggers;
using Zaldaren.Text.CasperJs;
using Zaldaren.Runtime;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Model.Extensions;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.DataModel;
using Zaldaren.Design.Commands.Data;
using Zaldaren.Design.Shapes.Themes;
using Zaldaren.Model.Text;
using Zaldaren.Design.Fonts;
using Zaldaren.Design.Enums;
using Zaldaren.Player;
using Zaldaren.Model;
using Zaldaren.Text;
using Zaldaren.Timeline.Model.Triggers;
using Zaldaren.ThreeSixty;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing.Imaging;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Timeline.Models;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Properties;
using Fluent;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Commands.SelectionCommands;
using Zaldaren.Design.Input;
using Zaldaren.Design.Publish;
using Zaldaren.Model.Graphics;
using Zaldaren.Runtime.Serialization;
using Zaldaren.DataModel.Shapes.Triggers;
using Zaldaren.Timeline.Models.Triggers;
using Zaldaren.Design.Shapes.Themes.Shapes.Enums;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands.Shapes;
using Zaldaren.Design.Shapes.Points;
using Zaldaren.Design.Ai;
using ElbeLia.Commands.Shapes;
using ElbeLia.Constants;
using ElbeLia.FeatureManifests;
using Zaldaren.Design.Commands.Triggers;

using ElbeLia.Shapes.Triggers;
using ElbeLia.Triggers.ActionList;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Design.DataModel.Actions;
using Zaldaren.Geometry;
using Zaldaren.Design.Timeline.Model.Datasources;
using Zaldaren.Design.Timeline.Models.Views.DragDrop;
using Zaldaren.Timeline.Model.Timelines;
using Zaldaren.DataModel.Shapes.Triggers.Rows;
using Zaldaren.Design.Drawing;
using Zaldaren.Design.Triggers.Actions;
using Zaldaren.DataModel.Commands;
using Zaldaren.Design.Commands.Selection.Factory;
using Zaldaren.Defaults;
using Zaldaren.Design.Accessibility.Publish;
using Zaldaren.Design.Ai.Internal;
using Zaldaren.Design.Ai.Special;
using Zaldaren.Design.Images;
using Zaldaren.Design.Launch;
using Zaldaren.Design.Shapes.Panels;
using Zaldaren.Design.Timeline;
using Zaldaren.Design.Timeline.Alignment;
using Zaldaren.Design.Timeline.Core;
using Zaldaren.DataModel.Storyline.Shapes.Interactions.ActionControls;
using Zaldaren.Design.Shapes.Misc;
using Zaldaren.Quiz;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    [Serializable]
    public abstract class SequenceInteractionBase<TModel> : InteractionBase<TModel>,
        ISequenceInteractionBaseShape where TModel : SequenceInteractionBaseShapeModel, new()
    {
        protected SequenceInteractionBase(TModel model) : base(model)
        {

        }

        protected SequenceInteractionBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        public override void UpdateChildZOrder()
        {
            // Ordering children here is the same as ordering the choices.
            UpdateChoiceZOrder();
        }

        protected override eAccType DefaultChoiceAccType
        {
            get { return eAccType.List; }
        }

        public override InteractionBranchType SupportedBranchTypes => InteractionBranchType.Mastery | InteractionBranchType.Individual;
        public override InteractionFeedbackType SupportedFeedbackTypes => InteractionFeedbackType.Mastery | InteractionFeedbackType.Individual;
        public override InteractionScoreType SupportedScoreTypes => InteractionScoreType.Automatic | InteractionScoreType.Manual;
        /// <summary>
        /// Shuffle is reported as not user-configurable. The getter always returns true, and
        /// assigning to it has no effect.
        /// </summary>
        public override bool SupportsShuffle => false;
        public override bool Shuffle
        {
            get
            {
                return true;
            }
            set
            {

            }
        }
        public override eInteractionType PublishInteractionType => eInteractionType.Sequencing;
        public override bool IsTracked => true;

        /// <summary>
        /// Empty on purpose. Subclasses such as the drop-down version override it to record how
        /// responses are read.
        /// </summary>
        public override void PublishAddResponseDefinition(string relativeShapeId, string choiceId, bwInteraction interaction)
        {

        }

        public override void PublishAddStatement(Zaldaren.Player.IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj, IShape choice, ref string statementid, ref string dropareaid)
        {
            var c = (ITextBoxBase)choice;
            // The statement text is the choice's plain text, keyed by an ID built from the shape.
            statementid = StatementIdFromShape(choice);
            interactionobj.AddStatement(statementid, c.PlainText);
        }

        public override void PublishAddChoicesCore(Zaldaren.Player.IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj)
        {
            //BLQ-6136
            service.AddTextToEmbed(Fonts.DefaultFont, FontStyle.Bold, "0123456789.", PlayerTextType.String);
            var choices = ChoiceShapes;
            bwAnswer firstanswer = null;
            // These IDs carry values from one call to the next through the ref parameters.
            string statementid = "-1";
            string dropareaid = "-1";
            string choiceid = "-1";
            string relativeshapeid = "-1";
            // Example: three choices give statements numbered "1", "2" and "3". They also give a
            // single answer with three statement/choice pairs that all must match.
            for (int i = 0; i < choices.Count; i++)
            {
                PublishAddChoice(service, slide, interactionobj, stageObj, choices[i], ref choiceid, ref relativeshapeid);
                // The arguments go in the order dropareaid, statementid. The statement ID goes
                // into dropareaid, and dropareaid then keys the "statements." entry and the
                // response definition.
                PublishAddStatement(service, slide, interactionobj, stageObj, choices[i], ref dropareaid, ref statementid);
                // Counts on statements being added one per choice in order, so index i is the one
                // just added.
                var statement = interactionobj.Statements[i];
                statement.LMSText = (i + 1).ToString();
                ((IScoringDataProvider)choices[i]).GetScoringDataInstance();

                if (firstanswer == null)
                {
                    // Only one answer exists. It is worth MaxPoints, or 0 when scoring is manual,
                    // and it is keyed by the first choice.
                    firstanswer = PublishAddAnswer(interactionobj, (ScoreType == InteractionScoreType.Manual) ? 0 : MaxPoints, eStatusType.Passed, choices[i].UniqueKey);
                    firstanswer.Evaluate = new bwEvaluate();
                    firstanswer.AddAction(new bwActDebugTrace("You have answered correctly"));
                }
                firstanswer.Evaluate.AddStatement(new bwEvalStatementPair("statements." + dropareaid, "choices." + choiceid));
                PublishAddResponseDefinition(relativeshapeid, dropareaid, interactionobj);

                // Scoring variables and correct feedback are set up only once, when the first
                // answer is created.
                if (i == 0)
                {
                    this.AdjustVars(firstanswer, slide, MaxPoints, eStatusType.Passed);

                    //BLQ-8037 Show feedback for correct answer only
                    if (CorrectFeedbackSubslideForPublish == null)
                    {
                        // Uses the answer's own action list and creates it if missing, so it can
                        // resume and branch without a feedback subslide.
                        if (firstanswer.Actions == null)
                        {
                            firstanswer.Actions = new bwActionList();
                        }

                        //SCI-1575 Prior to publish, this would use an Action List
                        ResumeAndBranchOnEvalAnswer(firstanswer.Actions, slide, firstanswer, true);
                    }
                    else
                    {
                        AddFeedBack(firstanswer, CorrectFeedbackSubslideForPublish, slide, true);
                    }
                }

            }

            // Runs after every choice is published, so subclasses see the complete interaction.
            PublishSequenceControlAndBindings(service, slide, interactionobj, stageObj.TabIndex, stageObj.TabEnabled);
        }

        protected virtual void PublishSequenceControlAndBindings(Zaldaren.Player.IPlayerService service, bwSlide slide, 
            bwInteraction interactionobj, int tabIndex, bool tabEnabled)
        {

        }

        protected override bool ChoicesHaveBuiltInReviewState => true;
    }
}
