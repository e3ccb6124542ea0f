/*
 * Base for matching interactions: it fixes the supported branch, feedback and score types, reports
 * Shuffle as true while ignoring writes, and publishes choices as statement/choice pairs.
 * PublishAddChoicesCore walks the choices in order and calls the subclass's PublishAddChoice and
 * then PublishAddStatement for each, which fill the ids through ref parameters. Each pair is
 * appended to one answer created on the first choice. Only that first pass sets the variables and
 * adds either the resume/branch actions or the correct-feedback subslide. GetValidCondition builds
 * an AND over the drop-down choices' SelectedItemData.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Collections;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Design.Triggers;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Shapes;
using Zaldaren.DataModel.Enums;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using ElbeLia.Shapes.Interactions;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Shapes;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    [Serializable]
    public abstract class MatchingInteractionBase<TModel> : InteractionBase<TModel>, IMatchingInteractionBaseShape
        where TModel : MatchingInteractionBaseShapeModel, new()
    {
        protected MatchingInteractionBase(TModel model)
            : base(model)
        {
        }

#pragma warning disable CS0612 // Type or member is obsolete
        protected MatchingInteractionBase(SerializationInfo info, StreamingContext context)
            : base(info, context)
#pragma warning restore CS0612 // Type or member is obsolete
        {
        }

        public override InteractionBranchType SupportedBranchTypes => InteractionBranchType.Data;

        public override InteractionFeedbackType SupportedFeedbackTypes => InteractionFeedbackType.Manual | InteractionFeedbackType.ShowCorrectFeedbackAfterRetry;

        public override InteractionScoreType SupportedScoreTypes => InteractionScoreType.AttemptBased | InteractionScoreType.EachChoice;

        public override bool SupportsShuffle => false;

        //Player specific stuff
        public override eInteractionType PublishInteractionType => eInteractionType.matching;
        public override bool IsTracked => true;

        /// <summary>
        /// The getter always returns true and the setter discards its value, so the stored shuffle
        /// setting never changes what this reports.
        /// </summary>
        public override bool Shuffle
        {
            get => true;

            set { }
        }

        /// <summary>
        /// Adds one equality compare against an empty string for each choice that is an
        /// IInteractionLabeledDropDownShape, on its SelectedItemData path relative to the trigger;
        /// other choice types add nothing, so with none the AND is empty.
        /// </summary>
        protected override bwCondition GetValidCondition(ITrigger itrigger)
        {
            bwAnd and = new bwAnd();

            foreach (IShape choice in ChoiceShapes.AsReadOnly())
            {
                IInteractionLabeledDropDownShape cdropdown = choice as IInteractionLabeledDropDownShape;

                if (cdropdown != null)
                {
                    string rstatemnetkey = PlayerUtils.BuildPath(itrigger.GetRelativeKey(this, choice), ((ICollectionItem)cdropdown.DropDown).UniqueKey, "SelectedItemData");

                    and.AddCompare(eCompareOp.eq, rstatemnetkey, eValueType.Other, "", eValueType.str);
                }
            }

            return new bwCondition(and);
        }

        /// <summary>
        /// Creates Evaluate on first use; each call adds one pair, for example "statements.s1" with
        /// "choices.c1".
        /// </summary>
        public override void PublishAddEvaluationPairs(string choiceId, string statementId, bwAnswer answer)
        {
            if (answer.Evaluate == null)
            {
                answer.Evaluate = new bwEvaluate();
            }

            answer.Evaluate.AddStatement(new bwEvalStatementPair("statements." + statementId, "choices." + choiceId));
        }

        public override void PublishAddChoicesCore(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj)
        {
            // MATCHING: statements are descriptions, responses are the drop areas
            // statements and responses, and then an answer that references the appropriate pairs
            var rchoices = ChoiceShapes;

            // The "-1" ids are overwritten through ref by the subclass calls on each pass.
            bwAnswer answer = null;
            var statementid = "-1";
            var dropareaid = "-1";

            var choiceid = "-1";
            var dragitemid = "-1";

            for (var _i = 0; _i < rchoices.Count; _i++)
            {
                PublishAddChoice(service, slide, interactionobj, stageObj, rchoices[_i], ref choiceid, ref dragitemid);
                PublishAddStatement(service, slide, interactionobj, stageObj, rchoices[_i], ref statementid, ref dropareaid);

                //need to gather scoring bits only for aggregate:
                ((IScoringDataProvider)rchoices[_i]).GetScoringDataInstance();

                if (answer == null)
                {
                    // The answer is created once and keyed by the first choice; it is worth 0
                    // points under AttemptBased scoring and MaxPoints otherwise.
                    answer = PublishAddAnswer(interactionobj,
                                              ScoreType == InteractionScoreType.AttemptBased
                                                  ? 0
                                                  : MaxPoints,
                                              eStatusType.neutral,
                                              rchoices[_i].UniqueKey);
                }

                PublishAddEvaluationPairs(choiceid, statementid, answer);

                // Variables and feedback are set only once, using the answer created on this first
                // pass.
                if (_i == 0)
                {
                    AdjustVars(answer, slide, MaxPoints, eStatusType.neutral);

                    if (CorrectFeedbackSubslideForPublish == null)
                    {
                        if (answer.Actions == null)
                        {
                            answer.Actions = new bwActionList();
                        }

                        ResumeAndBranchOnEvalAnswer(answer.Actions, slide, answer, true);
                    }
                    else
                    {
                        AddFeedBack(answer, CorrectFeedbackSubslideForPublish, slide, true);
                    }
                }
            }
        }
    }
}
