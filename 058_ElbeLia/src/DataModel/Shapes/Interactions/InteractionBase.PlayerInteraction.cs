/*
 * Builds the player publish data for a quiz interaction on a slide. GetInteractionObject fills
 * named action groups on the bwSlide for review mode, answered mode and disabling choices, then
 * adds actions to the slide's transition-in event. On entry, those actions start per-attempt
 * timers and pick between running review mode and checking whether the question was answered.
 * Question-bank questions get these entry actions once per bank slide that holds them; other
 * questions get them once. The private helpers supply shared "SetLayout_" groups, the list of
 * feedback layers, and a "CloseFeedback" group that hides those layers once a quiz is complete.
 */
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Actions.Timers;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.ErrorList.Issues.Providers;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using Zaldaren.Myriad;
using Zaldaren.Player;
using ElbeLia.DataModel.Slides;
using ElbeLia.Documents.Data;
using ElbeLia.IQuizzable;
using ElbeLia.Legacy;
using ElbeLia.Quiz;
using ElbeLia.Quiz.Publish;
using ElbeLia.Quiz.PublishModel.NewPlayer;
using ElbeLia.Shapes;
using ElbeLia.Slides;
using ElbeLia.SubFrame;
using ElbeLia.Triggers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    public abstract partial class InteractionBase<TModel> : DragDropPanel<TModel>, IInteractionBaseShape
        where TModel : InteractionBaseShapeModel, new()
    {
        /// <summary>
        /// Returns null at once when there is no slide. Otherwise it creates the interaction
        /// object, adds groups, events and layer settings to the slide as it goes, and returns the
        /// object after the choice data has been published into it.
        /// </summary>
        public virtual bwInteraction GetInteractionObject(IPlayerService service, bwSlide slide, bwStageObject stageObj)
        {
            if (slide is null)
            {
                return null;
            }
                       

            bwInteraction obj = this.CreateInteraction();

            // Guarantees the slide has a variables list before any of the publish steps below run.
            if (slide.Variables is null)
            {
                slide.Variables = new List<bwVariable>();
            }

            // Both groups are fetched from the slide by name and then filled by the shape loop
            // that follows.
            var reviewModeActionGroup = TriggerPublish.FindActionGroup(slide, this.ReviewModeActGroup, true);
            var showCorrectIncorrectReviewActionGroup = TriggerPublish.FindActionGroup(slide, this.ReviewModeShowCorrectIncorrectActGroup, true);

            // The combined list is walked twice: here for review actions and again below for
            // disabling. Both passes see the same shapes in the same order.
            var shapesForReviewMode = new List<IShape>() ;
            shapesForReviewMode.AddRange(this.GetShapesForReviewMode());
            shapesForReviewMode.AddRange(this.GetAdditionalShapesForReviewMode());

            foreach (IShape shape in shapesForReviewMode)
            {
                string shapePath = this.GetPathForReviewMode(shape);

                // When choices carry their own review state, each shape gets a review-mode flag,
                // except in surveys, and is disabled in review mode. Otherwise the shape-specific
                // AddReviewModeActions decides what to add.
                if (this.ChoicesHaveBuiltInReviewState)
                {
                    if (!this.IsSurvey)
                    {
                      showCorrectIncorrectReviewActionGroup.AddAction(new bwActSetReviewMode(eValueType.Literal, shapePath, eValueType.boolean, "true"));
                    }
                    
                    reviewModeActionGroup.AddAction(new bwActSetEnabled(eValueType.Literal, shapePath, eValueType.boolean, "false"));
                }
                else
                {
                    this.AddReviewModeActions(service, reviewModeActionGroup, showCorrectIncorrectReviewActionGroup, shape);
                }

            }

            // Only graded, non-survey quizzes get this feedback. It shows the correct-review
            // element when the interaction's Status path equals "correct", and the
            // incorrect-review element otherwise.
            if (this.HasReviewMode)
            {
                Story story = this.Project as Story;

                if (!this.IsSurvey && story.QuizManager.QuizType == QuizType.Graded)
                {
                    bwActIfThen showReviewFeedback = new bwActIfThen(new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath(this.InteractionID, "Status"), eValueType.Path, "correct", eValueType.Literal));
                    showReviewFeedback.AddThenAction(new bwActShow(this.CorrectReviewId, eValueType.Literal));
                    showReviewFeedback.AddElseAction(new bwActShow(this.IncorrectReviewId, eValueType.Literal));
                    reviewModeActionGroup.AddAction(showReviewFeedback);
                }
            }

            // If the slide has an action subframe, review mode hides it.
            IActionSlide ourslide = this.Slide as IActionSlide;

            if (ourslide != null)
            {
                IActionSubFrameShape layer = ourslide.ActionSubFrame;

                if (layer != null)
                {
                    reviewModeActionGroup.AddAction(new bwActHide(layer.UniqueKey, eValueType.Literal));
                }
            }

            // When a review feedback layer exists, review mode also shows it as a slide layer.
            ISubSlide reviewfb = this.ReviewFeedbackSubslideForPublish;

            if (reviewfb != null)
            {
                reviewModeActionGroup.AddAction(reviewfb.CreatebwActShowSlideLayer(null));
            }

            var answeredModeActionGroup = TriggerPublish.FindActionGroup(slide, this.AnsweredModeActGroup, true);
            var disableInReviewModeActionGroup = TriggerPublish.FindActionGroup(slide, this.DisableChoicesActGroup, true);

            foreach (IShape shape in shapesForReviewMode)
            {
                // The shape's own path is added after any extra paths. Its sub-shapes are
                // therefore disabled before the shape itself.
                string broken = this.GetPathForReviewMode(shape);

                //needed for drag drop choice which includes it's sub-shape to make it disabled
                var disableInReviewModeExtraPaths = this.GetExtraPathsForDisableInReviewMode(shape);
                disableInReviewModeExtraPaths.Add(broken);

                foreach (string ep in disableInReviewModeExtraPaths)
                {
                    bwAction act;

                    // Shapes that define a "Disabled" state run their own ActGrpSetDisabledState
                    // group, so the state's look is applied. All other paths are simply set to not
                    // enabled.
                    if (shape.SupportsStates && shape.States is object && shape.States.Count > 0 && shape.States.Contains("Disabled"))
                    {
                        act = new bwActExeActionGroup(PlayerUtils.BuildPath(ep, "ActGrpSetDisabledState"));
                    }
                    else
                    {
                        act = new bwActSetEnabled(ep, false);
                    }
                    
                    disableInReviewModeActionGroup.AddAction(act);
                }

            }

            // Answered mode first runs the disable-choices group, then the action that switches
            // the player frame to this interaction's layout.
            answeredModeActionGroup.AddAction(new bwActExeActionGroup(this.DisableChoicesActGroup));

            bwActIfThen pa = PlayerUtils.GetPlayerFrameAction(this.GetPlayerLayoutName());
            answeredModeActionGroup.AddAction(pa);

            // Every timer, review and answered-check action below is appended to this one
            // transition-in event, so they run on slide entry in the order they are added here.
            bwEvent evt = TriggerPublish.FindEventOfType(slide.Events, typeof(bwEvtTransitionIn), true);

            // For a bank question, every slide in every scene is scanned. A question bank slide
            // counts when one of its questions points at this slide's Guid, and each such bank
            // adds its own set of entry actions.
            if (this.IsQuestionBankQuestion)
            {
                foreach (IScene scene in this.Project.Scenes)
                {
                    foreach (ISlide sld in scene.Slides)
                    {
                        if (sld is IQuestionBankSlide qbslide && qbslide.GetQuestions().Any(question => question.SlideGuid == this.Slide.Guid))
                        {
                            IQuestionBankSlide quiz = sld as IQuestionBankSlide;

                            List<IQuiz> quizzes = this.GetQuizzesForPublishFromQuestionBankSlide(quiz);

                            // IMPORTANT: Timer needs to be before other checks

                            foreach (IQuiz q in quizzes)
                            {
                                // Only timers that run for each attempt are handled here. Each
                                // such quiz adds three actions in order: play the timer unless its
                                // stopped variable is true, run answered mode if its expired
                                // variable is true, and show the timer.
                                if (q.Timed && q.TimerMode == TimerMode.TimerRunsForEachAttempt)
                                {
                                    string path = PlayerUtils.BuildPath("_player", q.TimerName);

                                    bwActPlayTimer playTimersAct = new bwActPlayTimer(path);
                                    bwActIfThen playIfTimerIsNotStopped = new bwActIfThen();
                                    playIfTimerIsNotStopped.Condition.Statement = new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath("_player", q.TimerStoppedVariable), eValueType.var, "false", eValueType.boolean);
                                    playIfTimerIsNotStopped.AddThenAction(playTimersAct);

                                    evt.AddAction(playIfTimerIsNotStopped);

                                    // Handle LockInAnswerWhenTimeExpires operations
                                    bwActIfThen playIfTimeIsExpired = new bwActIfThen();
                                    playIfTimeIsExpired.Condition.Statement = new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath("_player", q.TimerExpiredVariable), eValueType.var, "true", eValueType.boolean);
                                    // An expired timer locks in the answer by running the
                                    // answered-mode group.
                                    playIfTimeIsExpired.AddThenAction(new bwActExeActionGroup(this.AnsweredModeActGroup));

                                    evt.AddAction(playIfTimeIsExpired);

                                    // Show timer
                                    bwActShowTimer showMasterTimer = new bwActShowTimer(path);
                                    evt.AddAction(showMasterTimer);
                                }
                            }
                            if (this.HasReviewMode)
                            {
                                    bwActIfThen showRevIfNotGraded = new bwActIfThen();
                                    // The outer check compares the parent's Id with this bank
                                    // slide's key. Only the bank currently presenting the question
                                    // reacts to it.
                                    showRevIfNotGraded.Condition.Statement = new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath("_parent", "Id"), eValueType.Path, sld.UniqueKey, eValueType.Literal);
                                    
                                    bwActIfThen act = new bwActIfThen();
                                    // Uses the bank's own review-mode variable. When it is true,
                                    // the review group runs; otherwise the answered check for this
                                    // bank runs.
                                    act.Condition.Statement = new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath("_player", ((IReviewRetryModeVars)quiz).ReviewModeVar), eValueType.var, "true", eValueType.boolean);
                                    act.AddThenAction(new bwActExeActionGroup(this.ReviewModeActGroup));
                                    act.AddElseAction(this.GetCheckAnsweredAction(service, slide, quiz));
                                    showRevIfNotGraded.AddThenAction(act);
                                    
                                    evt.AddAction(showRevIfNotGraded);

                                    // Each quiz adds a branch that runs when the bank's
                                    // current-quiz variable equals that quiz's key. The branch
                                    // applies the quiz layout and any subclass review actions.
                                    foreach (IQuiz q in quizzes)
                                    {
                                        bwActIfThen calculateCorrect = new bwActIfThen();
                                        calculateCorrect.Condition.Statement = new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath("_player", quiz.CurrentQuizVar), eValueType.var, q.UniqueKey, eValueType.Literal);
                                        calculateCorrect.AddThenAction(new bwActExeActionGroup(this.GetSetLayoutActionGroup(slide)));

                                        foreach (bwAction additionalReviewAction in GetAdditionalReviewModeActions())
                                        {
                                            calculateCorrect.AddThenAction(additionalReviewAction);
                                        }

                                        // In the bank path, the per-quiz branch goes into the
                                        // then-part of the entry check. It runs after the review
                                        // group has been started from there.
                                        act.AddThenAction(calculateCorrect);

                                        // Hands the branch, the quiz type, the quiz key and the
                                        // quiz's response options to
                                        // ShowCorrectIncorrectResponsesWhenReviewing, along with
                                        // the name of the show-correct-incorrect group.
                                        new ShowCorrectIncorrectResponsesWhenReviewing().Create(calculateCorrect, this.ReviewModeShowCorrectIncorrectActGroup, ((Story)this.Project).QuizManager.QuizType, q.UniqueKey, (q as IShowCorrectIncorrectResponsesWhenReviewingOptions));
                                    }
                            }
                            else
                            {
                                // Without review mode, the bank question always runs the answered
                                // check on entry.
                                evt.AddAction(this.GetCheckAnsweredAction(service, slide, quiz));
                            }
                        }
                    }
                }
            }
            else
            {
                // Outside a question bank, the quizzes come from this interaction directly. The
                // timer handling repeats the same three-action pattern used for bank questions.
                List<IQuiz> quizzes = this.GetQuizzesForPublish();
                foreach (IQuiz quiz in quizzes)
                {
                    if (quiz.Timed && quiz.TimerMode == TimerMode.TimerRunsForEachAttempt)
                    {
                        string path = PlayerUtils.BuildPath("_player", quiz.TimerName);

                        bwActPlayTimer playTimersAct = new bwActPlayTimer(path);
                        bwActIfThen playIfTimerIsNotStopped = new bwActIfThen();
                        playIfTimerIsNotStopped.Condition.Statement = new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath("_player", quiz.TimerStoppedVariable), eValueType.var, "false", eValueType.boolean);
                        playIfTimerIsNotStopped.AddThenAction(playTimersAct);

                        evt.AddAction(playIfTimerIsNotStopped);

                        // Handle LockInAnswerWhenTimeExpires operations
                        bwActIfThen playIfTimeIsExpired = new bwActIfThen();
                        playIfTimeIsExpired.Condition.Statement = new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath("_player", quiz.TimerExpiredVariable), eValueType.var, "true", eValueType.boolean);
                        playIfTimeIsExpired.AddThenAction(new bwActExeActionGroup(this.AnsweredModeActGroup));

                        evt.AddAction(playIfTimeIsExpired);

                        // Show timer
                        bwActShowTimer showMasterTimer = new bwActShowTimer(path);
                        evt.AddAction(showMasterTimer);
                    }

                }

                if (this.HasReviewMode)
                {
                    bwActIfThen act = new bwActIfThen();
                    // Here the interaction's own review-mode variable is used, and the answered
                    // check receives no quiz.
                    act.Condition.Statement = new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath("_player", this.ReviewModeVar), eValueType.var, "true", eValueType.boolean);
                    act.AddThenAction(new bwActExeActionGroup(this.ReviewModeActGroup));
                    act.AddElseAction(this.GetCheckAnsweredAction(service, slide, null));

                    evt.AddAction(act);

                    foreach (IQuiz quiz in quizzes)
                    {
                        bwActIfThen calculateCorrect = new bwActIfThen();
                        calculateCorrect.Condition.Statement = new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath("_player", this.CurrentQuizVar), eValueType.var, quiz.UniqueKey, eValueType.Literal);
                        calculateCorrect.AddThenAction(new bwActExeActionGroup(this.GetSetLayoutActionGroup(slide)));

                        // In this path, each quiz's branch is appended to the review-mode group
                        // itself. It therefore runs whenever that group runs, rather than from the
                        // entry event.
                        reviewModeActionGroup.AddAction(calculateCorrect);

                        foreach (bwAction additionalReviewAction in GetAdditionalReviewModeActions())
                        {
                            calculateCorrect.AddThenAction(additionalReviewAction);
                        }

                        new ShowCorrectIncorrectResponsesWhenReviewing().Create(calculateCorrect,this.ReviewModeShowCorrectIncorrectActGroup, ((Story)this.Project).QuizManager.QuizType,quiz.UniqueKey, quiz as IShowCorrectIncorrectResponsesWhenReviewingOptions);
                    }
                }
                else
                {
                    // Without review mode, entry always runs the answered check.
                    evt.AddAction(this.GetCheckAnsweredAction(service, slide, null));
                }
            }

            // The results feedback layer, when found on the slide, is made modal and set not to
            // pause the parent slide.
            if (this.ResultsFeedbackSubSlide != null)
            {
                bwSlideLayer layer = slide.FindSlideLayer(this.ResultsFeedbackSubSlide.UniqueKey);

                if (layer is object)
                {
                    layer.Modal = true;
                    layer.PauseParent = false;

                    // When two interactions are on a slide, the feedback layer may not hide
                    // the feedback when going back to review, because of the bwEvtTransitionOut
                    // events the interactions add on the feedback layers. Making sure the layer
                    // has such an event keeps it consistent with the published output.
                    bwEvtTransitionOut evtTransOut = (bwEvtTransitionOut)TriggerPublish.FindEventOfType(layer.Events, typeof(bwEvtTransitionOut));

                    if (evtTransOut is null)
                    {
                        evtTransOut = new bwEvtTransitionOut();
                        layer.AddEvent(evtTransOut);
                    }
                }
            }

            // The choice data and the single-wrong-choice data are written into the interaction
            // object, and may also touch the slide.
            this.PublishAddChoices(service, slide, obj, stageObj);
            this.PublishSingleWrongChoiceData(service, slide, obj);

            // Interactions the learner may not skip get extra slide data for that rule.
            if (!this.UserMaySkip)
            {
                this.PublishInteractionCantSkip(slide);
            }


            // With multiple quiz tracking, a close-feedback group is built for each quiz whose
            // submission triggers are enabled. Otherwise it is built once, for the quiz used by
            // the LMS result slide.
            if (FeatureExtensions.IsAvailable(Features.MultipleQuizTracking))
            {
                foreach(IQuiz quiz in ((Story)this.Project).QuizManager.QuizzesWithEnabledSubmissionTriggers)
                {
                    CreateCloseFeedbackActionGroup(service,slide, quiz);
                }
            }
            else
            {
                // Get the single quiz, regardless of quiz mode
                CreateCloseFeedbackActionGroup(service, slide, ((Story)this.Project).QuizManager.GetLMSResultSlideQuiz());
            }
      
             return obj;
        }

        /// <summary>
        /// True only when the publish type has neither the Preview flag nor the Test flag set. For
        /// example, a type that includes Preview gives false.
        /// </summary>
        private bool IsPublishingQuiz(IPlayerService service)
        {
            return ((service.PublishType & PublishType.Preview) == 0 && (service.PublishType & PublishType.Test) == 0);
        }

        /// <summary>
        /// Does nothing unless there is at least one feedback layer, the quiz is not null, and this
        /// is not a preview or test publish. It then adds a "CloseFeedback" group and makes the
        /// transition-in event run it after the actions already added there.
        /// </summary>
        private void CreateCloseFeedbackActionGroup(IPlayerService service, bwSlide slide, IQuiz quiz)
        {
            List<ISubSlide> subSlidesToClose = this.GetFeedbackSubSlidesToClose();
            if (subSlidesToClose.Count > 0 && quiz is object && this.IsPublishingQuiz(service))
            {                
                bwActionGroup closeActionGroup = slide.AddActionGroup("CloseFeedback");
                // Feedback layers are hidden only when the quiz's QuizComplete value under the
                // player path is boolean true.
                var ifthen = new bwActIfThen(new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath("_player", quiz.UniqueKey, "QuizComplete"), eValueType.Path, BridgeWaterValueHelper.GetBooleanString(true), eValueType.boolean));
                closeActionGroup.AddAction(ifthen);

                foreach (ISubSlide feedback in subSlidesToClose)
                {
                    bwActHideSlideLayer showCorrectLayer = new bwActHideSlideLayer(0, 0, feedback.UniqueKey, eValueType.Literal);
                    ifthen.AddThenAction(showCorrectLayer);
                }

                bwEvent evt = TriggerPublish.FindEventOfType(slide.Events, typeof(bwEvtTransitionIn), true);

                var act = new bwActExeActionGroup("CloseFeedback");
                evt.AddAction(act);

            }

        }
        /// <summary>
        /// Collects the correct, incorrect, thank-you and try-again feedback layers in that order
        /// and skips any that are null. The list is empty when none exist, which makes
        /// CreateCloseFeedbackActionGroup add nothing.
        /// </summary>
        private List<ISubSlide> GetFeedbackSubSlidesToClose()
        {
            var slidesToClose = new List<ISubSlide>();
            var correctSlide = this.CorrectFeedbackSubslide;
            var incorrectSlide = this.IncorrectFeedbackSubslide;
            var tryAgainSlide = this.TryAgainFeedbackSubslide;
            var thankyouSlide = this.ThankYouFeedbackSubslide;

            if (correctSlide != null)
            {
                slidesToClose.Add(correctSlide);
            }
            if (incorrectSlide != null)
            {
                slidesToClose.Add(incorrectSlide);
            }
            if (thankyouSlide != null)
            {
                slidesToClose.Add(thankyouSlide);
            }
            if (tryAgainSlide != null)
            {
                slidesToClose.Add(tryAgainSlide);
            }

            return slidesToClose;
        }

        /// <summary>
        /// Returns the name of a group that sets the player frame to this interaction's layout,
        /// creating the group only when it is missing. For layout "Quiz", the name is
        /// "SetLayout_Quiz"; a second call finds that group and returns the same name without
        /// adding another.
        /// </summary>
        private string GetSetLayoutActionGroup(bwSlide slide)
        {
            string layoutname = this.GetPlayerLayoutName();
            var actgrpname = "SetLayout_" + layoutname;
            foreach (bwActionGroup ag in slide.ActionGroups)
            {
                if (ag.Name == actgrpname)
                {
                    return actgrpname;
                }
            }

            bwActionGroup actgrp = new bwActionGroup(actgrpname);
            actgrp.AddAction(PlayerUtils.GetPlayerFrameAction(layoutname));
            slide.AddActionGroup(actgrp);

            return actgrpname;
        }

        /// <summary>
        /// Works the same way as GetSetLayoutActionGroup, but the layout name comes from the
        /// project's player data for the slide type returned by GetSlideLayoutType.
        /// </summary>
        private string GetSetSubmitAllLayoutActionGroup(bwSlide slide)
        {
            var layoutname = ((IPlayerDataProvider)this.Project).PlayerData.GetLayoutNameForSlideType(this.GetSlideLayoutType());
            var actgrpname = "SetLayout_" + layoutname;
            foreach (bwActionGroup ag in slide.ActionGroups)
            {
                if (ag.Name == actgrpname)
                {
                    return actgrpname;
                }
            }

            bwActionGroup actgrp = new bwActionGroup(actgrpname);
            actgrp.AddAction(PlayerUtils.GetPlayerFrameAction(layoutname));
            slide.AddActionGroup(actgrp);

            return actgrpname;
        }

        /// <summary>
        /// Fixed slide type key used to look up the layout name in player data.
        /// </summary>
        private string GetSlideLayoutType()
        {
            return "Quiz Questions Submit All";
        }

        /// <summary>
        /// Empty by default; subclasses can override it to add actions to each quiz's review
        /// branch. It is called once per quiz, so each branch gets the list returned by its own
        /// call.
        /// </summary>
        protected virtual List<bwAction> GetAdditionalReviewModeActions()
        {
            return new List<bwAction>();
        }
    }
}
