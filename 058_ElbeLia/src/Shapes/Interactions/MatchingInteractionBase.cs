/*
 * Shared base for matching interactions: scoring, feedback and branching are all set per
 * interaction, and publishing builds a single answer that holds one statement/choice pair per
 * choice. PublishAddChoicesCore walks ChoiceShapes in order and gets ids from the subclass's
 * PublishAddChoice and PublishAddStatement. It adds each pair through PublishAddEvaluationPairs
 * and attaches feedback or branching once. GetValidCondition makes the interaction valid only
 * after each labeled drop-down has a selection.
 */
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Quizzing;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Shapes.Controls;
using ElbeLia.Quiz;

namespace ElbeLia.Shapes.Interactions
{
    [Serializable]
    public abstract class MatchingInteractionBase : InteractionBase, IMatchingInteractionBaseShape
    {
        protected MatchingInteractionBase()
        {
        }

        /// <summary>
        /// A constructor that allows filtering on what properties are copied and whether
        /// we are updating the creation and modified dates.
        /// </summary>
        protected MatchingInteractionBase(MatchingInteractionBase other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        protected MatchingInteractionBase(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        protected MatchingInteractionBase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Shape Properties Override

        public override InteractionBranchType SupportedBranchTypes
        {
            get { return InteractionBranchType.ByInteraction; }
        }

        public override InteractionFeedbackType SupportedFeedbackTypes
        {
            get { return InteractionFeedbackType.ByInteraction; }
        }

        public override InteractionScoreType SupportedScoreTypes
        {
            get { return InteractionScoreType.ByInteraction; }
        }

        public override bool SupportsShuffle
        {
            get { return false; }
        }

        public override eInteractionType PublishInteractionType
        {
            get { return eInteractionType.matching; }
        }

        public override bool IsTracked
        {
            get { return true; }
        }

        /// <summary>
        /// Reads always report true and assignments are discarded, while SupportsShuffle reports
        /// false.
        /// </summary>
        public override bool Shuffle
        {
            // cannot shuffle indexes with index pairs
            get { return true; }
            set { }
        }

        #endregion

        #region Publish

        /// <summary>
        /// Builds an AND with one test per labeled drop-down that its SelectedItemData is not
        /// empty; choices of other types add no test.
        /// </summary>
        protected override bwCondition GetValidCondition(ITrigger itrigger)
        {
            bwAnd and = new bwAnd();
            foreach (var choice in ChoiceShapes.AsReadOnly())
            {
                var labeledDropDown = choice as IInteractionLabeledDropDownShape;
                if (labeledDropDown != null)
                {
                    var guid = PlayerUtils.BuildPath(itrigger.GetRelativeKey(this, choice), labeledDropDown.DropDown.UniqueKey, "SelectedItemData");
                    and.AddCompare(eCompareOp.noteq, guid, eValueType.var, "", eValueType.str);
                }
            }
            return new bwCondition(and);
        }

        public override void PublishAddEvaluationPairs(string choiceId, string statementId, bwAnswer answer)
        {
            // Evaluate is created on first use and then shared by all pairs added to the answer.
            answer.Evaluate ??= new bwEvaluate();
            answer.Evaluate.AddStatement(new bwEvalStatementPair("statements." + statementId, "choices." + choiceId));
        }

        public override void PublishAddChoicesCore(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj)
        {
            var choices = ChoiceShapes;
            bwAnswer answer = null;

            // Each local keeps "-1" until a subclass call writes a real id into it.
            var choiceId = "-1";
            var statementId = "-1";
            var dragItemId = "-1";
            var dropAreaId = "-1";

            for (var i = 0; i < choices.Count; i++)
            {
                // Arguments cross over by name: PublishAddChoice writes its choice id into the
                // local dropAreaId, and PublishAddStatement writes the drop area id into the local
                // choiceId. dropAreaId is then passed as the choice id of the pair.
                PublishAddChoice(service, slide, interactionobj, stageObj, choices[i], ref dropAreaId, ref dragItemId);
                PublishAddStatement(service, slide, interactionobj, stageObj, choices[i], ref statementId, ref choiceId);

                choices[i].GetScoringDataInstance();
                // Only the first iteration creates the answer, and later choices add their pairs
                // to it; it is worth MaxPoints, or 0 when ScoreType is None.
                answer ??= PublishAddAnswer(interactionobj, this.ScoreType == InteractionScoreType.None ? 0 : MaxPoints, eStatusType.neutral, choices[i].UniqueKey);
                PublishAddEvaluationPairs(dropAreaId, statementId, answer);


                // the correct answer will control the feedback and scoring
                if (i == 0)
                {
                    // Variables, feedback and branching are set only on the first pass because all
                    // pairs share one answer; without a correct-feedback subslide, the answer
                    // resumes and branches directly.
                    AdjustVars(answer, slide, MaxPoints, eStatusType.neutral);
                    if (CorrectFeedbackSubslideForPublish == null)
                    {
                        answer.Actions ??= new bwActionList();
                        ResumeAndBranchOnEvalAnswer(answer.Actions, slide, answer, true);
                    }
                    else
                        AddFeedBack(answer, CorrectFeedbackSubslideForPublish, slide, true);
                }
            }
        }

        #endregion
    }
}
