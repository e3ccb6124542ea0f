/*
 * Turns the interaction's authored choices, scoring and feedback settings into player publish
 * objects: choices, response definitions, answers with evaluation statements, and per-answer
 * action lists. PublishAddChoices drives the work through PublishAddChoicesCore, which for each
 * choice shape adds the choice, a response rule keyed on the shape's checked state, a scored
 * answer and its feedback, then runs the OnPublishAddChoicesComplete hook. Feedback and branching
 * depend on FeedbackType, IsSurvey and ScoreType, and the conditions they build compare the
 * interaction's attempt-count variable with AttemptsCount. It also supplies per-interaction
 * runtime variable and action-group names, quiz membership lookups and review-mode hooks for
 * derived shapes.
 */
using Enums = Zaldaren.Enums;
using MessagePack;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.TabOrder;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.View;
using Zaldaren.Windows.Forms.Publishing;

using HtmlAgilityPack;


using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;

using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Design.Publish;

using ElbeLia.Quiz;

using static Zaldaren.Design.ProjectFile;

namespace ElbeLia.Shapes
{
    public abstract partial class InteractionBase : DragDropPanel, IInteractionBaseShape
    {
        /// <summary>
        /// Publishes one extra answer next to the per-choice answers, whose evaluation holds a
        /// single bwEvalStatementOther. A survey gets a neutral answer worth 0 points; otherwise it
        /// is incorrect and worth IncorrectPoints. With no wrong-choice feedback layer the answer
        /// resumes and branches on attempts; otherwise the layer is shown through AddFeedBack.
        /// </summary>
        public void PublishSingleWrongChoiceData(IPlayerService service, bwSlide slide, bwInteraction interactionobj)
        {
            // The Id comes from a new GUID, so each call adds a distinct answer even for the same
            // interaction.
            var publishAnswer = new bwAnswer
            {
                Status = IsSurvey ? eStatusType.neutral : eStatusType.incorrect,
                Id = CommonUtils.GetUniqueKey(Guid.NewGuid()),
                Points = IsSurvey ? 0 : IncorrectPoints,
                Evaluate = new bwEvaluate(),
            };

            publishAnswer.Evaluate.AddStatement(new bwEvalStatementOther());
            interactionobj.AddAnswer(publishAnswer);
            AdjustVars(publishAnswer, slide, IsSurvey ? 0 : IncorrectPoints, IsSurvey ? eStatusType.neutral : eStatusType.incorrect);
            ISubSlide subslide = GetSingleWrongChoiceSubslide();
            if (subslide == null)
            {
                // The initializer does not set Actions, so the list is created here before
                // ResumeAndBranchOnEvalAnswer appends to it.
                if (publishAnswer.Actions == null)
                {
                    publishAnswer.Actions = new bwActionList();
                }
                ResumeAndBranchOnEvalAnswer(publishAnswer.Actions, slide, publishAnswer, IsSurvey ? eStatusType.neutral : eStatusType.incorrect);
            }
            else
            {
                AddFeedBack(publishAnswer, subslide, slide, IsSurvey ? eStatusType.neutral : eStatusType.incorrect);
            }
        }

        /// <summary>
        /// Picks the layer shown for the catch-all wrong answer: none when feedback is turned off,
        /// the incorrect layer for a scored question, and the thank-you layer for a survey.
        /// </summary>
        public virtual ISubSlide GetSingleWrongChoiceSubslide()
        {
            if (this.FeedbackType == InteractionFeedbackType.None)
            {
                return null;
            }            
            if (IsSurvey == false)
            {
                return this.IncorrectFeedbackSubslideForPublish;                
            }
            return ThankYouFeedbackSubslideForPublish;
        }

        public virtual void PublishAddStatement(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj, IShape choice, ref string statementid, ref string dropareaid)
        {
        }

        /// <summary>
        /// Add Choice
        /// </summary>
        public virtual void PublishAddChoice(IPlayerService service,
            bwSlide slide,
            bwInteraction interactionobj,
            bwStageObject stageObj,
            IShape choice,
            ref string choiceid,
            ref string stageobjId)
        {
            // The stage object id is the shape's UniqueKey, while the choice id comes from
            // ChoiceIdFromShape; callers read both back through the ref parameters.
            stageobjId = choice.UniqueKey;
            // Add names with no spaces to be used for publishing.
            choiceid = ChoiceIdFromShape(choice);            
            // Text-box choices take their text in the language the publish output needs: the
            // publish language for a single-language folder, the project's primary language for
            // non-localized output, and PlainText in every other case. Shapes that are not
            // ITextBoxBase keep the empty string.
            var choiceText = string.Empty;
            var itextboxbase = choice as ITextBoxBase;
            if (itextboxbase != null)
            {
                if (service.LanguageOutputType == LanguageOutputType.SingleLanguageFolder)
                {
                    choiceText = itextboxbase.GetPlainTextForLanguage(service.PublishSettings.Language);
                }
                else if (service.LanguageOutputType == LanguageOutputType.NonLocalized)
                {
                    choiceText = itextboxbase.GetPlainTextForLanguage(ProjectProvider.Current.Languages.PrimaryLanguage);
                }
                else
                {
                    choiceText = itextboxbase.PlainText;
                }
            }
            // An empty text, such as from a picture choice, falls back to the shape's DisplayName
            // so the published choice still has a label.
            if (choiceText == string.Empty)
            {
                choiceText = choice.DisplayName;
            }
            bwInteractionData data = new bwInteractionData(choiceid, choiceText);
            interactionobj.AddChoice(data);
            // Runs after AddChoice so that overrides receive the choice data already attached to
            // the interaction.
            PublishExtraChoiceData(service, interactionobj, data, choice);
        }

        /// <summary>
        /// Provides a way to add choice-level additional data to the answer.
        /// </summary>
        /// <param name="service"></param>
        /// <param name="interactionobj"></param>
        /// <param name="choiceData"></param>
        /// <param name="choiceShape"></param>
        protected virtual void PublishExtraChoiceData(IPlayerService service,
            bwInteraction interactionobj,
            bwInteractionData choiceData,
            IShape choiceShape)
        {
        }

        /// <summary>
        /// Adds a bwAnswer to the bwInteraction
        /// </summary>
        /// <param name="interactionobj"></param>
        /// <param name="points"></param>
        /// <param name="answerstatus"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual bwAnswer PublishAddAnswer(bwInteraction interactionobj, int points, eStatusType answerstatus, string id)
        {
            // Only this overload builds the answer; the IScoringData overload below works out
            // points, status and id and then calls this one.
            var publishAnswer = new bwAnswer
            {
                Id = id,
                Status = answerstatus,
                Evaluate = new bwEvaluate(),
                Points = points,
            };           
            interactionobj.AddAnswer(publishAnswer);
            return publishAnswer;
        }

        /// <summary>
        /// Adds a bwAnswer to the bwInteraction
        /// </summary>
        /// <param name="interactionobj"></param>
        /// <param name="iscoredata"></param>
        /// <returns></returns>
        public virtual bwAnswer PublishAddAnswer(bwInteraction interactionobj, IScoringData iscoredata)
        {
            // Null scoring data adds no answer and returns null, so callers that chain on the
            // result must handle null.
            if (iscoredata != null)
            {
                int points = 0;
                // The points are only relevant for interactions that are not surveys.
                if (IsSurvey == false)
                {
                    // ByInteraction and Fractional ignore the per-choice points and give
                    // all-or-nothing scoring; for example, with MaxPoints 10 and IncorrectPoints
                    // 0, a correct choice gives 10 and any other gives 0. ByChoice takes the
                    // choice's own Points, and any other score type gives 0.
                    switch (ScoreType)
                    {
                        case Enums.InteractionScoreType.ByInteraction:
                        case Enums.InteractionScoreType.Fractional:
                            // We are not using the IScoringData points.  
                            points = iscoredata.Correct == true ? MaxPoints : IncorrectPoints;
                            break;
                        case Enums.InteractionScoreType.ByChoice:
                            points = iscoredata.Points;
                            break;
                        default:
                            points = 0;
                            break;
                    }
                }
                // The answer id is the choice shape's UniqueKey when scoring data carries a shape,
                // so the answer can be matched to its choice; otherwise a fresh GUID-based key is
                // used.
                string key = CommonUtils.GetUniqueKey(Guid.NewGuid());
                if (iscoredata.Shape != null)
                {
                    key = iscoredata.Shape.UniqueKey;
                }
                // A survey answer is always neutral whatever Correct says; otherwise Correct picks
                // correct or incorrect.
                var publishAnswer = PublishAddAnswer(interactionobj, points, IsSurvey ? eStatusType.neutral : iscoredata.Correct ? eStatusType.correct : eStatusType.incorrect, key);
                return publishAnswer;
            }
            return null;
        }
        /// <summary>
        /// Adds the response definition required in order to identify a checked choice.
        /// </summary>
        /// <param name="relativeShapeId"></param>
        /// <param name="choiceId"></param>
        /// <param name="interaction"></param>
        public virtual void PublishAddResponseDefinition(string relativeShapeId, string choiceId, bwInteraction interaction)
        {
            // Builds the player rule "if <shape path>._checked is true, add response
            // choices.<choiceId>"; relativeShapeId must be the shape's key relative to its slide,
            // as PublishAddChoicesCore passes.
            bwActIfThen actThen;
            actThen = new bwActIfThen();
            actThen.Condition.Statement = new bwCompare(eCompareOp.eq, relativeShapeId + "._checked", eValueType.var, "true", eValueType.boolean);
            actThen.AddThenAction(new bwActAddResponse(interaction.Id, "choices." + choiceId, eValueType.str));
            interaction.ResponseDefinition.AddAction(actThen);
        }

        public virtual void PublishAddEvaluationPairs(
            string choiceId, bwAnswer answer)
        {
            // The "choices." prefix matches the response name that PublishAddResponseDefinition
            // records, which ties this answer to its checked choice.
            bwEvalStatementEquals e = new bwEvalStatementEquals("choices." + choiceId, false);
            answer.AddAction(new bwActDebugTrace("You have answered " + answer.Status.ToString()));
            // Answers made by PublishAddAnswer already have an Evaluate; this guard covers answers
            // built some other way.
            if (answer.Evaluate == null)
            {
                answer.Evaluate = new bwEvaluate();
            }
            answer.Evaluate.AddStatement(e);
        }

        /// <summary>
        /// Overload for interactions that pair a choice with a statement; the default adds nothing
        /// and is left for derived shapes.
        /// </summary>
        public virtual void PublishAddEvaluationPairs(
            string choiceId, string statementId, bwAnswer answer)
        {
            
        }

        /// <summary>
        /// Keeps a fixed order: all choices are published before the completion hook runs, so
        /// overrides of OnPublishAddChoicesComplete see every choice and answer already on the
        /// interaction.
        /// </summary>
        public void PublishAddChoices(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj)
        {
            PublishAddChoicesCore(service, slide, interactionobj, stageObj);
            OnPublishAddChoicesComplete(service, slide, interactionobj);           
        }

        /// <summary>
        /// Allows derived classes to perform operations after the default work of the
        /// InteractionBase class is complete.
        /// The default implementation does nothing but is provided for inheritting classes to
        /// override.        
        /// </summary>
        /// <param name="service"></param>
        /// <param name="slide"></param>
        /// <param name="interactionobj"></param>
        protected virtual void OnPublishAddChoicesComplete(IPlayerService service, bwSlide slide, bwInteraction interactionobj)
        {

        }

        /// <summary>
        /// For each choice shape the steps run in an order that matters: PublishAddChoice fills
        /// choiceId, which the response definition and evaluation pair then use, and the answer
        /// must exist before vars and feedback are attached. Each choice shape must implement
        /// IScoringDataProvider or the cast throws InvalidCastException.
        /// </summary>
        public virtual void PublishAddChoicesCore(IPlayerService service, bwSlide slide,
            bwInteraction interactionobj, bwStageObject stageObj)
        {
            List<IShape> lichoices = ChoiceShapes;            
            // For reset when publishing.
            string statementid = "-1";
            string phrasePublishId = "-1";
            string choiceId = "-1";
            string unusederid = "-1";
            foreach (IShape shape in lichoices)
            {
                PublishAddChoice(service, slide, interactionobj, stageObj, shape, ref choiceId, ref unusederid);
                // The stage-object id returned through the ref is replaced by the shape's
                // slide-relative key, which the response definition needs for the "._checked"
                // variable path.
                unusederid = Slide.GetRelativeKey(shape, Slide);
                PublishAddResponseDefinition(unusederid, choiceId, interactionobj);                
                PublishAddStatement(service, slide, interactionobj, stageObj, shape, ref statementid, ref phrasePublishId);
                IScoringData iscoredata = ((IScoringDataProvider)shape).GetScoringDataInstance();
                bwAnswer answer = PublishAddAnswer(interactionobj, iscoredata);
                PublishAddEvaluationPairs(choiceId, answer);
                AdjustVars(answer, slide, iscoredata);
                PublishAddFeedBack(answer, slide, iscoredata);                    
            }
        }

        /// <summary>
        /// Attaches feedback or branching actions to one choice's answer according to FeedbackType.
        /// Feedback types other than the three handled cases add nothing. When no feedback layer
        /// applies, the answer instead resumes and branches according to attempts.
        /// </summary>
        public virtual void PublishAddFeedBack(bwAnswer answer, bwSlide slide, IScoringData scoredata)
        {            
            var feedbackSubslide = GetFeedBackSubSlide(scoredata);            
            switch (FeedbackType)
            {
                default:
                    return;
                // With feedback off, only branching is added; a survey is always branched as
                // neutral, so it moves on unconditionally.
                case InteractionFeedbackType.None:
                    if (answer.Actions == null)
                    {
                        answer.Actions = new bwActionList();
                    }
                    if (IsSurvey)
                    {
                        ResumeAndBranchOnEvalAnswer(answer.Actions, slide, answer, eStatusType.neutral);
                    }
                    else
                    {
                        ResumeAndBranchOnEvalAnswer(answer.Actions, slide, answer, scoredata.Correct);
                    }
                    return;
                // By-choice feedback shows the choice's own layer only when the choice asks for
                // feedback and that layer resolves; otherwise the answer branches. The survey path
                // branches as neutral but passes the choice's Correct flag when it adds feedback.
                case InteractionFeedbackType.ByChoice:
                    if (IsSurvey)
                    {
                        if (scoredata.ShowFeedback && feedbackSubslide != null)
                        {
                            AddFeedBack(answer, slide, scoredata);
                        }
                        else
                        {
                            if (answer.Actions == null)
                            {
                                answer.Actions = new bwActionList();
                            }
                            ResumeAndBranchOnEvalAnswer(answer.Actions, slide, answer, eStatusType.neutral);
                        }
                    }
                    else
                    {
                        if (scoredata.ShowFeedback && feedbackSubslide != null)
                        {
                            AddFeedBack(answer, slide, scoredata);
                        }
                        else
                        {
                            if (answer.Actions == null)
                            {
                                answer.Actions = new bwActionList();
                            }
                            ResumeAndBranchOnEvalAnswer(answer.Actions, slide, answer, scoredata.Correct);
                        }
                    }
                    return;
                // Shared correct/incorrect layers are used. A survey uses the thank-you layer if
                // present. For a scored question the check groups as (correct and no correct
                // layer) or (incorrect and no incorrect layer), because && binds tighter than ||;
                // in either case there is no layer to show, so the answer only branches.
                case InteractionFeedbackType.PerChoiceFeedback_ExceptCorrect:
                    if (IsSurvey)
                    {
                        if (ThankYouFeedbackSubslideForPublish != null)
                        {
                            AddFeedBack(answer, ThankYouFeedbackSubslideForPublish, slide, eStatusType.neutral);
                        }
                        else
                        {
                            if (answer.Actions == null)
                            {
                                answer.Actions = new bwActionList();
                            }
                            ResumeAndBranchOnEvalAnswer(answer.Actions, slide, answer, eStatusType.neutral);
                        }
                    }
                    else
                    {
                        if (scoredata.Correct == true && CorrectFeedbackSubslideForPublish == null 
                            || scoredata.Correct == false  && IncorrectFeedbackSubslideForPublish == null)
                        {
                            if (answer.Actions == null)
                            {
                                answer.Actions = new bwActionList();
                            }
                            ResumeAndBranchOnEvalAnswer(answer.Actions, slide, answer, scoredata.Correct);
                        }
                        else
                        {
                            AddFeedBack(answer, slide, scoredata);
                        }
                    }
                    return;
            }
        }

        /// <summary>
        /// Works out the score to record for one answer and forwards it with a status to the other
        /// overload. ByInteraction uses CorrectPoints or IncorrectPoints and ByChoice uses the
        /// choice's Points; every other score type, every survey and null scoring data give 0.
        /// </summary>
        public void AdjustVars(bwAnswer answer, bwSlide slide, IScoringData iscoringdata)
        {
            int points = 0;
            if (iscoringdata != null)
            {
                if (IsSurvey == false)
                {
                    switch (ScoreType)
                    {
                        case Enums.InteractionScoreType.ByInteraction:
                            points = iscoringdata.Correct == true ? CorrectPoints : IncorrectPoints;
                            break;
                        case Enums.InteractionScoreType.ByChoice:
                            points = iscoringdata.Points;
                            break;
                        default:
                            break;
                    }
                }
            }
            // For a scored question this reads iscoringdata.Correct even when the data was null
            // above, so callers must pass non-null data unless IsSurvey is true.
            AdjustVars(answer, slide, points, IsSurvey ? eStatusType.neutral : iscoringdata.Correct ? eStatusType.correct : eStatusType.incorrect);
        }

        public void AdjustVars(bwAnswer answer, bwSlide slide, int score, eStatusType status)
        {
        }

        /// <summary>
        /// Maps a correct flag to the correct or incorrect status so callers with a bool share the
        /// status-based logic.
        /// </summary>
        protected void ResumeAndBranchOnEvalAnswer(bwActionList actions, bwSlide slide, bwAnswer ccanswer, bool iscorrect)
        {
            ResumeAndBranchOnEvalAnswer(actions, slide, ccanswer, iscorrect ? eStatusType.correct : eStatusType.incorrect);
        }

        /// <summary>
        /// An incorrect status wraps the next-slide action in "if attempt count &lt;
        /// AttemptsCount". For example, with AttemptsCount 3 it fires while the counter is 0, 1 or
        /// 2. Try-again feedback is also added, with no choice layer. Correct and neutral statuses
        /// add the next-slide action unconditionally.
        /// </summary>
        protected void ResumeAndBranchOnEvalAnswer(bwActionList actions, bwSlide slide, bwAnswer ccanswer, eStatusType status)
        {
            bwActTriggerNextSlide actnextslide = new bwActTriggerNextSlide();
            if (status == eStatusType.incorrect)
            {
                // The variable path is InteractionID followed by the attempt-count variable name,
                // so each interaction compares its own counter.
                bwCompare checkattmpts = new bwCompare()
                {
                    ValueA = this.InteractionID + "." + Variables.AttemptCountVarNameRef,
                    TypeA = eValueType.var,
                    Operator = eCompareOp.lt,
                    ValueB = AttemptsCount.ToString(),
                    TypeB = eValueType.num
                };
                bwActIfThen IfThenEvalStepIncorrect = new bwActIfThen()
                {
                    Condition = { Statement = checkattmpts }
                };
                IfThenEvalStepIncorrect.AddThenAction(actnextslide);
                actions.Add(IfThenEvalStepIncorrect);
                AddTryAgainFeedback(ccanswer, slide, null);
            }
            else
            {
                actions.Add(actnextslide);
            }
        }

        /// <summary>
        /// Returns the layer for a choice: the shared correct or incorrect layer under
        /// PerChoiceFeedback_ExceptCorrect, or the layer found by the choice's FeedbackGuid under
        /// ByChoice when the choice shows feedback. Null scoring data or any other feedback type
        /// gives null.
        /// </summary>
        public virtual ISubSlide GetFeedBackSubSlide(IScoringData iscoringdata)
        {
            ISubSlide feedbackSubSlide = null;
            if (iscoringdata != null)
            {
                // If we have an iscoringdata we assume a valid status here.
                switch (FeedbackType)
                {
                    case InteractionFeedbackType.PerChoiceFeedback_ExceptCorrect:
                        feedbackSubSlide = iscoringdata.Correct ? CorrectFeedbackSubslideForPublish : IncorrectFeedbackSubslideForPublish;
                        break;
                    case InteractionFeedbackType.ByChoice:
                        feedbackSubSlide = iscoringdata.ShowFeedback ? GetSubSlide(iscoringdata.FeedbackGuid) : null;
                        break;
                }
            }
            return feedbackSubSlide;
        }

        /// <summary>
        /// Resolves the layer from the scoring data and forwards Correct as the status, so scoring
        /// data must not be null here.
        /// </summary>
        public virtual void AddFeedBack(bwAnswer answer, bwSlide slide, IScoringData iscoringdata)
        {
            AddFeedBack(answer, GetFeedBackSubSlide(iscoringdata), slide, iscoringdata.Correct);
        }

        public virtual void AddFeedBack(bwAnswer answer, ISubSlide subslide, bwSlide slide, bool iscorrect)
        {
            AddFeedBack(answer, subslide, slide, iscorrect ? eStatusType.correct : eStatusType.incorrect);
        }

        /// <summary>
        /// Does nothing when the layer is null. Otherwise it adds an if-then that shows the layer
        /// and runs the DisableChoicesActGroup action group.
        /// </summary>
        public virtual void AddFeedBack(bwAnswer answer, ISubSlide subslide, bwSlide slide, eStatusType status)
        {
            if (subslide != null)
            {
                var act = subslide.CreatebwActShowSlideLayer(null);
                // The default condition is "attempt count >= AttemptsCount"; with AttemptsCount 2
                // the layer shows once the counter reaches 2. Neutral and correct statuses keep
                // this condition.
                bwActIfThen IfThenEvalStepIncorrect = new bwActIfThen()
                {
                    Condition =
                    {
                        Statement = new bwCompare
                        {
                            Operator = eCompareOp.gte,
                            ValueA = this.InteractionID + "." + Variables.AttemptCountVarNameRef,
                            TypeA = eValueType.var,
                            ValueB = this.AttemptsCount.ToString(),
                            TypeB = eValueType.num
                        }
                    }
                };
                IfThenEvalStepIncorrect.AddThenAction(act);
                IfThenEvalStepIncorrect.AddThenAction(new bwActExeActionGroup(this.DisableChoicesActGroup));

                if (status == eStatusType.neutral)
                {
                    //Do nothing, always add feedback
                }
                else if (status == eStatusType.incorrect)
                {
                    // An incorrect status switches the condition to "<", and the try-again actions
                    // are added to the answer first, so they come before this if-then in the
                    // answer's action order.
                    IfThenEvalStepIncorrect.Condition.Statement = new bwCompare
                    {
                        Operator = eCompareOp.lt,
                        ValueA = this.InteractionID + "." + Variables.AttemptCountVarNameRef,
                        TypeA = eValueType.var,
                        ValueB = this.AttemptsCount.ToString(),
                        TypeB = eValueType.num
                    };
                    AddTryAgainFeedback(answer, slide, subslide);
                }
                answer.AddAction(IfThenEvalStepIncorrect);
            }
        }

        /// <summary>
        /// Nothing is added when the interaction allows only one attempt. The try-again layer is
        /// the shared TryAgain layer, except under ByChoice, where the choice's own layer is used.
        /// Because ResumeAndBranchOnEvalAnswer passes null for that layer, it adds no try-again
        /// actions under ByChoice.
        /// </summary>
        private void AddTryAgainFeedback(bwAnswer incorrectAnswer, bwSlide slide, ISubSlide choiceSubSlide)
        {
            if (this.Attempts != Enums.InteractionAttempts.One)
            {
                ISubSlide tryAgainSubSlide = TryAgainFeedbackSubslideForPublish;

                if (FeedbackType == InteractionFeedbackType.ByChoice)
                    tryAgainSubSlide = choiceSubSlide;

                if (tryAgainSubSlide != null)
                {
                    var act = tryAgainSubSlide.CreatebwActShowSlideLayer(null);

                    bwActIfThen IfThenEvalStepIncorrect;
                    IfThenEvalStepIncorrect = new bwActIfThen();
                    // Here the condition is "attempt count > AttemptsCount", which differs from
                    // the "<" and ">=" checks built elsewhere; for example, with AttemptsCount 2
                    // it is true only once the counter reaches 3.
                    IfThenEvalStepIncorrect.Condition.Statement = new bwCompare()
                    {
                        Operator = eCompareOp.gt,
                        ValueA = this.InteractionID + "." + Variables.AttemptCountVarNameRef,
                        TypeA = eValueType.var,
                        ValueB =  this.AttemptsCount.ToString(),
                        TypeB = eValueType.num
                    };
                    IfThenEvalStepIncorrect.AddThenAction(act);
                    // If the published slide already holds a layer for this subslide, that layer
                    // is made modal and pauses its parent timeline according to the subslide's
                    // setting; with no match the show action is still added.
                    var bwSlideLayer = slide.FindSlideLayer(tryAgainSubSlide.UniqueKey);
                    if (bwSlideLayer != null)
                    {
                        bwSlideLayer.Modal = true;
                        bwSlideLayer.PauseParent = tryAgainSubSlide.PauseMainTimeline;
                    }
                    incorrectAnswer.AddAction(IfThenEvalStepIncorrect);
                }
            }
        }

        /// <summary>
        /// Survey answers show the thank-you layer when one exists; otherwise they branch on as
        /// neutral, which adds the next-slide action unconditionally.
        /// </summary>
        protected void AddSurveyFeedback(bwAnswer answer, bwSlide slide)
        {
            if (ThankYouFeedbackSubslideForPublish != null)
            {
                AddFeedBack(answer, ThankYouFeedbackSubslideForPublish, slide, eStatusType.neutral);
            }
            else
            {
                if (answer.Actions == null)
                {
                    answer.Actions = new bwActionList();
                }
                ResumeAndBranchOnEvalAnswer(answer.Actions, slide, answer, eStatusType.neutral);
            }
        }

        #region Operable Objects

        /// <summary>
        /// Each runtime name below joins a fixed prefix with this interaction's UniqueKey, so two
        /// interactions never share a variable or action group name. CurrentQuizVar uses the
        /// slide's key instead, so interactions on the same slide share it.
        /// </summary>
        public string InteractionEnabledVar
        {
            get
            {
                return "IntActEnabled_" + this.UniqueKey;
            }
        }

        /// <summary>
        /// Default tab-order settings; derived shapes override these to change how their children
        /// are tabbed.
        /// </summary>
        public virtual TabOrderSortingMode TabOrderChildSortingMode
        {
            get
            {
                return TabOrderSortingMode.DefaultSort;
            }
        }

        public virtual Zaldaren.Design.TabOrder.InteractionTabStopBehavior TabStopBehavior
        {
            get
            {
                return Zaldaren.Design.TabOrder.InteractionTabStopBehavior.Default;
            }
        }

        #endregion Operable Objects

        #region Instance Variables

        public string ReviewModeVar
        {
            get
            {
                return "ReviewMode_" + this.UniqueKey;
            }
        }

        public string RetryModeVar
        {
            get
            {
                return "RetryMode_" + this.UniqueKey;
            }
        }

        public string CurrentQuizVar
        {
            get
            {
                return "CurrentQuiz_" + this.Slide.UniqueKey;
            }
        }

        public string AnsweredVar
        {
            get
            {
                return "IntActAnswered_" + this.UniqueKey;
            }
        }

        public string ReviewModeActGroup
        {
            get
            {
                return "ReviewInt_" + this.UniqueKey;
            }
        }

        public string ReviewModeShowCorrectIncorrectActGroup
        {
            get
            {
                return "ReviewIntCorrectIncorrect_" + this.UniqueKey;
            }
        }

        public string AnsweredModeActGroup
        {
            get
            {
                return "AnsweredInt_" + this.UniqueKey;
            }
        }

        /// <summary>
        /// This is the action group that AddFeedBack runs alongside the feedback layer, so the
        /// group must be published under this exact name.
        /// </summary>
        public string DisableChoicesActGroup
        {
            get
            {
                return "DisableChoices_" + this.UniqueKey;
            }
        }

        #endregion Instance Variables

        #region Quiz Properties

        /// <summary>
        /// True when the slide's scene is a question bank scene; GetQuizzesForPublish uses this to
        /// choose how to match quiz question ids.
        /// </summary>
        bool IsQuestionBankQuestion
        {
            get
            {
                return Slide.Slides.Scene is IQuestionBankScene;
            }
        }

        /// <summary>
        /// With multiple quizzes supported, it collects each quiz whose question ids include the
        /// bank slide's Guid, with no duplicates. Otherwise the only candidate is the LMS
        /// result-slide quiz, if one exists. Project must be a Story, or the project variable is
        /// null and the QuizManager access throws.
        /// </summary>
        List<IQuiz> GetQuizzesForPublishFromQuestionBankSlide(IQuestionBankSlide questionBankSlide)
        {
            List<IQuiz> quizzes = new List<IQuiz>();
            var project = Project as Story;
            if (ProjectRules.SupportsMultipleQuizzes)
            {
                foreach (var quiz in project.QuizManager.GetQuizzes())
                {
                    var quizquestionids = quiz.GetQuestionIDs();
                    foreach (var quizquestionid in quizquestionids)
                    {
                        if (quizquestionid == questionBankSlide.Guid && quizzes.Contains(quiz) == false)
                        {
                            quizzes.Add(quiz);
                        }
                    }
                }
            }
            else
            {
                var quiz = project.QuizManager.GetLMSResultSlideQuiz();
                if (quiz != null && quizzes.Contains(quiz) == false)
                {
                    quizzes.Add(quiz);
                }

            }
            return quizzes;
        }

        /// <summary>
        /// Collects the quizzes this interaction's slide belongs to. A normal slide is matched when
        /// its Guid is listed directly in the quiz. A question-bank slide is matched through any
        /// listed question bank slide that includes it and does not exclude it from the draw.
        /// Contains checks keep each quiz once.
        /// </summary>
        public List<IQuiz> GetQuizzesForPublish()
        {
            List<IQuiz> quizzes = new List<IQuiz>();
            var project = Project as Story;
            foreach (var quiz in project.QuizManager.GetQuizzes())
            {
                var quizquestionids = quiz.GetQuestionIDs();
                foreach (var quizquestionid in quizquestionids)
                {
                    if (this.IsQuestionBankQuestion)
                    {
                        var quizquestion = Project.GetSlide(quizquestionid);
                        if (quizquestion is IQuestionBankSlide questionBankSlide)
                        {
                            var questions = questionBankSlide.GetQuestions();
                            foreach (var q in questions)
                            {
                                if (q.SlideGuid == Slide.Guid && q.ExcludeFromDraw == false)
                                {
                                    if (quizzes.Contains(quiz))
                                    {
                                        // Both branches break only out of the loop over the bank's
                                        // questions; the outer loop still checks the quiz's
                                        // remaining question ids, where the Contains checks
                                        // prevent a second add.
                                        break;
                                    }
                                    else
                                    {
                                        quizzes.Add(quiz);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (quizquestionid == Slide.Guid && quizzes.Contains(quiz) == false)
                    {
                        quizzes.Add(quiz);
                    }
                }
            }
            return quizzes;
        }

        /// <summary>
        /// These three read and change the set of quiz ids held in excludeFromQuizIDs; membership
        /// is by the quiz Guid.
        /// </summary>
        public bool ExcludeFromQuizId(Guid guid)
        {
            return this.excludeFromQuizIDs.Contains(guid);
        }

        public void AddExcludeFromQuizID(Guid id)
        {
            this.excludeFromQuizIDs.Add(id);
        }

        public void RemoveExcludeFromQuizID(Guid id)
        {
            this.excludeFromQuizIDs.Remove(id);
        }

        #endregion Quiz Properties

        #region Quiz Reviewing        

        /// <summary>
        /// Default false; derived shapes whose choices handle their own review display return true.
        /// </summary>
        protected virtual bool ChoicesHaveBuiltInReviewState { get { return false; } }

        /// <summary>
        /// Gets the choices that are part of this interaction for publishing
        /// Used to apply the answer states when reviewing
        /// </summary>
        protected virtual List<IShape> GetShapesForReviewMode()
        {
            return ChoiceShapes;
        }

        /// <summary>
        /// The default adds no extra shapes to review mode; overrides return other shapes that need
        /// review states.
        /// </summary>
        protected virtual List<IShape> GetAdditionalShapesForReviewMode()
        {
            return new List<IShape>();
        }

        /// <summary>
        /// The path is the shape's key relative to its own slide, the same form used for response
        /// definitions.
        /// </summary>
        protected virtual string GetPathForReviewMode(IShape shape)
        {
            return shape.Slide.GetRelativeKey(shape, shape.Slide);
        }

        protected virtual List<string> GetExtraPathsForDisableInReviewMode(IShape shape)
        {
            return new List<string>();
        }

        /// <summary>
        /// A choice gets a review-mode action only when its scoring data marks it correct. The
        /// shape must implement IScoringDataProvider, or the cast throws.
        /// </summary>
        protected virtual bool ShouldAddReviewModeAction(IShape shape)
        {
            return ((IScoringDataProvider)shape).GetScoringDataInstance().Correct;
        }

        #endregion Quiz Reviewing

        /// <summary>
        /// Public entry that forwards to the overridable OnGettingSlide hook, whose default does
        /// nothing.
        /// </summary>
        public void NotifyGettingSlide()
        {
            OnGettingSlide();
        }

        protected virtual void OnGettingSlide()
        {

        }
    }
}
