/*
 * Builds the player-side data for an interaction when its slide is published. GetInteractionObject
 * creates the interaction object and fills named action groups on the slide: review mode, show
 * correct/incorrect, answered mode and disable choices. It then wires the slide's transition-in
 * event to start quiz timers and either enter review mode or check the answered state. A
 * question-bank question takes its quiz list and review variables from the question bank slide
 * that holds it, while any other question uses its own. Helpers find or create a per-layout action
 * group and a CloseFeedback group that hides feedback sub slides once the quiz is complete.
 */
#region using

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
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using ElbeLia.Quiz;
using ElbeLia.Slides;
using ElbeLia.SubFrame;
using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace ElbeLia.Shapes;

public abstract partial class InteractionBase : Zaldaren.Design.Shapes.Controls.DragDropPanel, IInteractionBaseShape
{
    /// <summary>
    /// The player variable that holds the selected step of a stepped interaction (its name includes
    /// UniqueKey, so each interaction gets its own).
    /// </summary>
    public string SelectedStepIndexVariable => string.Format("IntSelectedStepIndex_{0}", UniqueKey);

    /// <inheritdoc />
    public void CheckedChanged(ICheckedButton button) => UpdateChoiceSubSlides();

    /// <summary>
    /// Used to publish media for an interaction option
    /// </summary>
    public virtual void PublishExtraChildStageObjectData(IPlayerService service, bwSlideBase slideObj, bwStageObject stageObj, string choiceId)
    {
    }

    /// <summary>
    /// Publishes the option's extra data before the base class adds the child, with the choice id
    /// derived from the stage object's Id. Overrides of PublishExtraChildStageObjectData therefore
    /// run ahead of the base work for every child.
    /// </summary>
    public override void AddChild(IPlayerService service, bwSlideBase slideObj, bwStageObject stageObj)
    {
        // Extra data is published with the choice id taken from the stage object's Id.
        PublishExtraChildStageObjectData(service, slideObj, stageObj, ChoiceIdFromId(stageObj.Id));
        base.AddChild(service, slideObj, stageObj);
    }

    /// <summary>
    /// Builds the interaction object and, as a side effect, adds review, answered, disable, timer
    /// and feedback wiring to the given slide. The groups are fetched by name, so the wiring lands
    /// in whatever groups the slide already has under those names.
    /// </summary>
    public virtual bwInteraction GetInteractionObject(IPlayerService service, bwSlide slide, bwStageObject stageObj)
    {
        // A null slide returns null before any interaction is created or any action group is
        // touched.
        if (slide == null) return null;

        var interaction = CreateInteraction(service);

        // Only fills in an empty collection when Variables is null; an existing collection is left
        // as it is.
        slide.Variables ??= [];

        // Add Review Mode actgroup to show correct/incorrect feedback in results slide once Show Answers has been clicked.
        var reviewact = TriggerPublish.FindActionGroup( slide, ReviewModeActGroup, true);
        // Both review groups are used below without a null check, so the lookup is relied on to
        // always hand back a group.
        var reviewshowcorrectanswersact = TriggerPublish.FindActionGroup( slide, ReviewModeShowCorrectIncorrectActGroup, true);

        // Review-mode shapes are the base set followed by the additional set, and this one list
        // drives both the review loop and the answered/disable loop below.
        var shapesForReviewMode = new List<IShape>();
        shapesForReviewMode.AddRange(GetShapesForReviewMode());
        shapesForReviewMode.AddRange(GetAdditionalShapesForReviewMode());

        foreach (var item in shapesForReviewMode)
        {
            var path = GetPathForReviewMode(item);
            // Choices with their own review state only get switched to review display and disabled
            // here. All other shapes get their review actions from AddReviewModeActions instead.
            if (ChoicesHaveBuiltInReviewState)
            {
                // Surveys skip the SetReviewMode action and only get the disable action, so no
                // correct/incorrect feedback display is turned on for them.
                if (!IsSurvey)
                {
                    reviewshowcorrectanswersact.AddAction(new bwActSetReviewMode(eValueType.var, path,
                        eValueType.str, "true")); // Show Mode on the review slide needed for MCQ and GRID to show feedback click events
                }

                reviewact.AddAction(new bwActSetEnabled(eValueType.var, path, eValueType.str,
                    "false")); // We need to set click events to disabled when in Review Mode - Choice Review state handles the rest of the state changes needed
            }
            else
            {
                // Shapes without a built-in review state get whatever actions AddReviewModeActions
                // writes into the two groups.
                AddReviewModeActions(service, reviewact, reviewshowcorrectanswersact, item);
            }
        }

        if (HasReviewMode)
        {
            // Only graded, non-survey quizzes get this branch. At review time it compares the
            // interaction's Status property with "correct" and shows either the correct or the
            // incorrect review shape.
            if (!IsSurvey && (Project as Story).QuizManager.QuizType == QuizType.Graded)
            {
                var review = new bwActIfThen(new bwCompare(eCompareOp.eq, Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(InteractionID, "Status"), eValueType.property,
                    "correct", eValueType.var));
                review.AddThenAction(
                    new bwActShow(CorrectReviewId, eValueType.str)); // Show/Hide correct and incorrect responses based on the state the choice was answered in
                review.AddElseAction(new bwActShow(IncorrectReviewId, eValueType.str));
                reviewact.AddAction(review);
            }
        }

        // Hide the action sub frame of the slide (if there is one).
        if (base.Slide is IActionSlide actionSlide)
        {
            // When the slide offers an action sub frame, review mode hides it by its UniqueKey; a
            // null sub frame adds nothing.
            var actionSubFrame = actionSlide.ActionSubFrame;
            if (actionSubFrame != null)
                reviewact.AddAction(new bwActHide(actionSubFrame.UniqueKey, eValueType.str));
        }

        // Show the review feedback subslide.
        var feedbackSubslide = ReviewFeedbackSubslideForPublish;
        // The review feedback sub slide, when present, is shown as a slide layer as the last step
        // written to the review group in this part.
        if (feedbackSubslide != null)
            reviewact.AddAction(feedbackSubslide.CreatebwActShowSlideLayer());

        // Add Answered Mode actgroup. We also need to disable the choices when in Answered Mode
        var answeredAct = TriggerPublish.FindActionGroup( slide, AnsweredModeActGroup, true);
        // Answered mode and disabling the choices live in separate groups, so the disable group
        // can also be run on its own.
        var disableact = TriggerPublish.FindActionGroup( slide, DisableChoicesActGroup, true);

        foreach (var item in shapesForReviewMode)
        {
            // We need to get every choice
            var choicePath = GetPathForReviewMode(item);

            // Get any path that may contain extra stages to disable
            var paths = GetExtraPathsForDisableInReviewMode(item);

            // Add the main choice path
            paths.Add(choicePath);
            // We also need to hide the feedback states for any of the choices.
            foreach (var path in paths)
            {
                // A plain SetEnabled(false) is used unless the item supports states, has a
                // non-empty state list and that list contains "Disabled". Example: an item with
                // states {"Normal", "Disabled"} runs the ActGrpSetDisabledState group under its
                // path, while an item with states {"Normal"} is just disabled.
                bwAction setObjActions = item.SupportsStates == false ||
                                         item.States == null ||
                                         item.States.Count <= 0 ||
                                         item.States.Contains("Disabled") == false
                    ? new bwActSetEnabled(path, false)
                    : new bwActExeActionGroup(Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(path, "ActGrpSetDisabledState"));

                // Each path gets one action, so an item with two extra paths adds three actions to
                // the disable group.
                disableact.AddAction(setObjActions);
            }
        }

        // Answered mode first runs the disable group and then switches the player frame to this
        // interaction's layout.
        answeredAct.AddAction(new bwActExeActionGroup(DisableChoicesActGroup));

        //Make sure the submit bar always shows in answered mode.
        answeredAct.AddAction(Zaldaren.Design.Publish.Player.PlayerUtils.GetPlayerFrameAction(GetPlayerLayoutName()));


        // The transition-in event receives all the timer, review and answered-check actions below,
        // in the order they are added.
        var eventTransitionIn = TriggerPublish.FindEventOfType(slide.Events, typeof (bwEvtTransitionIn), true);

        // A question-bank question is matched to its question bank slide by comparing each
        // question's SlideGuid with this slide's Guid.
        if (IsQuestionBankQuestion)
        {
            // Every scene and slide is scanned. If several question bank slides contain this
            // question, each match adds its own timer and review actions to the same transition-in
            // event.
            foreach (var scene in Project.Scenes)
            {
                foreach (var slideinscene in scene.Slides)
                {
                    //We need to find the Question Pool slide with this question.
                    if (slideinscene is IQuestionBankSlide qbs && qbs.GetQuestions().Any(question => question.SlideGuid == Slide.Guid))
                    {
                        var qbslide = slideinscene as IQuestionBankSlide;

                        var quizzes = GetQuizzesForPublishFromQuestionBankSlide(qbslide);
                        foreach (var quiz in quizzes)
                        {
                            // Only timed quizzes whose timer starts on course start get these
                            // actions; other quizzes add nothing here.
                            if (quiz.Timed && quiz.TimerMode == TimerMode.StartOnCourseStart)
                            {
                                var timerName = Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath("_player", quiz.TimerName);
                                var startTimer = new bwActPlayTimer(timerName);

                                var startActions = new bwActIfThen();
                                // The timer is played only while the player's stopped variable
                                // equals "false", so a stopped timer is not restarted on entering
                                // the slide.
                                startActions.Condition.Statement= new bwCompare(eCompareOp.eq, Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath("_player", quiz.TimerStoppedVariable), eValueType.var, "false", eValueType.str);
                                startActions.AddThenAction(startTimer);
                                eventTransitionIn.AddAction(startActions);

                                var stopActions = new bwActIfThen();
                                // If the quiz timer has already expired, entering the slide runs
                                // the answered-mode group, which disables the choices.
                                stopActions.Condition.Statement = new bwCompare(eCompareOp.eq,
                                    Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath("_player", quiz.TimerExpiredVariable), eValueType.var, "true",
                                    eValueType.str);
                                stopActions.AddThenAction(new bwActExeActionGroup(AnsweredModeActGroup));
                                eventTransitionIn.AddAction(stopActions);

                                var showTimer = new bwActShowTimer(timerName);
                                eventTransitionIn.AddAction(showTimer);
                            }
                        }

                        if (HasReviewMode)
                        {
                            var reviewmodeaction = new bwActIfThen();
                            // This guard compares the parent's Id property with the question bank
                            // slide's UniqueKey, so the nested review logic runs only when the
                            // question is shown inside that bank slide.
                            reviewmodeaction.Condition.Statement = new bwCompare(eCompareOp.eq,
                                Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath("_parent",
                                    "Id"), eValueType.property,
                                slideinscene.UniqueKey, eValueType.var);

                            //In review mode? Then execute review mode action group on choices. 
                            var reviewmodeaction2 = new bwActIfThen();
                            // The review flag read here is the question bank slide's own
                            // review-mode variable, not the interaction's ReviewModeVar used in
                            // the other branch.
                            reviewmodeaction2.Condition.Statement = new bwCompare(eCompareOp.eq,
                                Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath("_player", ((Zaldaren.Design.Shapes.IReviewRetryModeVars)qbslide).ReviewModeVar), eValueType.var, "true",
                                eValueType.str);
                            reviewmodeaction2.AddThenAction(
                                new bwActExeActionGroup(ReviewModeActGroup));
                            // Outside review mode, the answered check is built with the question
                            // bank slide passed in.
                            reviewmodeaction2.AddElseAction(GetCheckAnsweredAction(service, slide, qbslide));

                            reviewmodeaction.AddThenAction(reviewmodeaction2);
                            eventTransitionIn.AddAction(reviewmodeaction);

                            foreach (var q in quizzes)
                            {
                                var reviewanswersaction = new bwActIfThen();
                                // Each quiz adds a check of the bank slide's current-quiz variable
                                // against its UniqueKey, so only the quiz being reviewed applies
                                // its layout and extra actions.
                                reviewanswersaction.Condition.Statement = new bwCompare(eCompareOp.eq,
                                    Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath("_player", qbslide.CurrentQuizVar), eValueType.var, q.UniqueKey,
                                    eValueType.var);
                                reviewanswersaction.AddThenAction(
                                    new bwActExeActionGroup(GetSetLayoutActionGroup(slide)));

                                foreach (var additional in GetAdditionalReviewModeActions())
                                {
                                    reviewanswersaction.AddThenAction(additional);
                                }

                                // In this branch the per-quiz check is nested under the review
                                // condition of the transition-in event, not placed in the
                                // review-mode group as in the other branch.
                                reviewmodeaction2.AddThenAction(reviewanswersaction);
                                // Adds the show-correct/incorrect logic for this quiz into the
                                // per-quiz check, using the project's quiz type and the quiz's own
                                // options when it provides them.
                                new ShowCorrectIncorrectResponsesWhenReviewing().Create(reviewanswersaction,
                                    ReviewModeShowCorrectIncorrectActGroup,
                                    ((Story)Project).QuizManager.QuizType,
                                    q.UniqueKey,
                                    q as IShowCorrectIncorrectResponsesWhenReviewingOptions
                                );
                            }
                        }
                        else
                        {
                            // Without review mode, entering the slide only runs the answered check
                            // for the bank slide.
                            eventTransitionIn.AddAction(GetCheckAnsweredAction(service, slide, qbslide));
                        }
                    }
                }
            }
        }
        else
        {
            // For a question outside any question bank, the quizzes come from GetQuizzesForPublish
            // and the interaction's own variables are used.
            var quizzes = GetQuizzesForPublish();
            foreach (var quiz in quizzes)
            {
                if (quiz.Timed && quiz.TimerMode == TimerMode.StartOnCourseStart)
                {
                    var timerName = Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath("_player", quiz.TimerName);

                    var startTimer = new bwActPlayTimer(timerName);

                    var startActions = new bwActIfThen();
                    startActions.Condition.Statement = new bwCompare(eCompareOp.eq, Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath("_player", quiz.TimerStoppedVariable), eValueType.var, "false", eValueType.str);
                    startActions.AddThenAction(startTimer);
                    eventTransitionIn.AddAction(startActions);

                    var stopActions = new bwActIfThen();
                    stopActions.Condition.Statement = new bwCompare(eCompareOp.eq, Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath("_player", quiz.TimerExpiredVariable), eValueType.var, "true", eValueType.str);
                    stopActions.AddThenAction(new bwActExeActionGroup(AnsweredModeActGroup));
                    eventTransitionIn.AddAction(stopActions);

                    var showTimer = new bwActShowTimer(timerName);
                    eventTransitionIn.AddAction(showTimer);
                }
            }

            if (HasReviewMode)
            {
                //In review mode? Then execute review mode action group on choices. 
                var reviewmodeaction = new bwActIfThen();
                // Entering the slide with the player's review-mode variable set to "true" runs the
                // review group; otherwise the answered check runs with no bank slide.
                reviewmodeaction.Condition.Statement = new bwCompare(eCompareOp.eq,
                    Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath("_player", ReviewModeVar), eValueType.var, "true",
                    eValueType.str);
                reviewmodeaction.AddThenAction(new bwActExeActionGroup(ReviewModeActGroup));
                reviewmodeaction.AddElseAction(GetCheckAnsweredAction(service, slide, null));
                eventTransitionIn.AddAction(reviewmodeaction);

                //Show correct/incorrect responses when in review mode
                foreach (var q in quizzes)
                {
                    var reviewanswersaction = new bwActIfThen();
                    reviewanswersaction.Condition.Statement = new bwCompare(eCompareOp.eq,
                        Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath("_player", CurrentQuizVar), eValueType.var, q.UniqueKey,
                        eValueType.var);
                    reviewanswersaction.AddThenAction(
                        new bwActExeActionGroup(
                            GetSetLayoutActionGroup(
                                slide)));

                    // In this branch the per-quiz layout check goes into the review-mode group, so
                    // it runs whenever that group runs, not directly on transition-in.
                    reviewact.AddAction(reviewanswersaction);

                    // Overrides of GetAdditionalReviewModeActions add their actions after the
                    // layout group call, in the order they return them.
                    foreach (var additional in GetAdditionalReviewModeActions())
                    {
                        reviewanswersaction.AddThenAction(additional);
                    }

                    new ShowCorrectIncorrectResponsesWhenReviewing().Create(reviewanswersaction,
                        ReviewModeShowCorrectIncorrectActGroup,
                        ((Story)Project).QuizManager.QuizType,
                        q.UniqueKey,
                        q as IShowCorrectIncorrectResponsesWhenReviewingOptions
                            );
                }
            }
            else
            {
                // Without review mode, only the answered check is added to transition-in.
                eventTransitionIn.AddAction(GetCheckAnsweredAction(service, slide, null));
            }
        }

        // The results feedback layer, if it is on the slide, is made modal without pausing its
        // parent. It also gets a transition-out event, and one is created only when none exists,
        // so it is never duplicated.
        if (ResultsFeedbackSubSlide != null)
        {
            var subslideLayer = slide.FindSlideLayer(ResultsFeedbackSubSlide.UniqueKey);
            if (subslideLayer != null)
            {
                subslideLayer.Modal = true;
                subslideLayer.PauseParent = false;
                var eventTransitionOutBwEvent = TriggerPublish.FindEventOfType(subslideLayer.Events,
                    typeof(bwEvtTransitionOut)) as bwEvtTransitionOut;
                if (eventTransitionOutBwEvent == null)
                {
                    eventTransitionOutBwEvent = new bwEvtTransitionOut();

                    subslideLayer.AddEvent(eventTransitionOutBwEvent);
                }
            }
        }

        // Choices and single-wrong-choice data are published after all the slide wiring, both into
        // the same interaction object.
        PublishAddChoices(service, slide, interaction, stageObj);

        PublishSingleWrongChoiceData(service, slide, interaction);

        // Extra can't-skip data is written only when the user may not skip the interaction.
        if (!UserMaySkip) PublishInteractionCantSkip(slide);

        // One close-feedback attempt is made for each quiz with enabled submission triggers; each
        // attempt is still subject to the checks in CreateCloseFeedbackActionGroup.
        foreach (var quiz in ((Story)Project).QuizManager.QuizzesWithEnabledSubmissionTriggers)
        {
            CreateCloseFeedbackActionGroup(service, slide, quiz);
        }

        return interaction;
    }

    private bool IsPublishingQuiz(IPlayerService service)
    {
        // True only when neither the Preview nor the Scrubbing flag is set in PublishType;
        // either flag alone makes this false, so those writes get no close-feedback group.
        return (service.PublishType & PlayerWriterType.Preview) == 0 &&
               (service.PublishType & PlayerWriterType.Scrubbing) == 0;
    }

    /// <summary>
    /// Does nothing unless there is at least one feedback sub slide, a non-null quiz and a publish
    /// that is neither preview nor scrubbing. Otherwise it builds a "CloseFeedback" group that
    /// hides each feedback layer when the quiz's QuizComplete property is true, and runs that group
    /// on transition-in.
    /// </summary>
    private void CreateCloseFeedbackActionGroup(IPlayerService service, bwSlide slide, IQuiz quiz)
    {
        var feedbacks = GetFeedbackSubSlidesToClose();
        if (feedbacks.Count > 0 && quiz != null && IsPublishingQuiz(service))
        {
            var group = slide.AddActionGroup("CloseFeedback");
            // The check reads the QuizComplete property under the quiz's UniqueKey on the player
            // and compares it with the platform's boolean string for true.
            var nestedIfThen = new bwActIfThen(new bwCompare(eCompareOp.eq,
                Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath("_player", quiz.UniqueKey, "QuizComplete"),
                eValueType.property, BridgeWaterValueHelper.GetBooleanString(true), eValueType.str));

            group.AddAction(nestedIfThen);

            foreach (var feedback in feedbacks)
            {
                // Each feedback sub slide is hidden by its UniqueKey, in the order returned by
                // GetFeedbackSubSlidesToClose.
                bwActHideSlideLayer closeact =
                    new bwActHideSlideLayer(0, 0, feedback.UniqueKey, eValueType.var);
                nestedIfThen.AddThenAction(closeact);
            }

            var eventTransitionIn = TriggerPublish.FindEventOfType(slide.Events, typeof (bwEvtTransitionIn), true);
            bwActExeActionGroup showCorrectIncorrectFeedbackOnReview =
                new bwActExeActionGroup("CloseFeedback");

            eventTransitionIn.AddAction(showCorrectIncorrectFeedbackOnReview);
        }
    }

    /// <summary>
    /// Collects up to four feedback sub slides in a fixed order: correct, incorrect, thank you, try
    /// again. Null ones are skipped, so with none set the list is empty and the caller adds
    /// nothing.
    /// </summary>
    private List<ISubSlide> GetFeedbackSubSlidesToClose()
    {
        List<ISubSlide> feedbackSubSlides = new List<ISubSlide>();
        var correct = CorrectFeedbackSubslide;
        var incorrect = IncorrectFeedbackSubslide;
        var thankYou = ThankYouFeedbackSubslide;
        var tryAgain = TryAgainFeedbackSubslide;

        if (correct != null)
        {
            feedbackSubSlides.Add(correct);
        }

        if (incorrect != null)
        {
            feedbackSubSlides.Add(incorrect);
        }

        if (thankYou != null)
        {
            feedbackSubSlides.Add(thankYou);
        }

        if (tryAgain != null)
        {
            feedbackSubSlides.Add(tryAgain);
        }

        return feedbackSubSlides;
    }

    /// <summary>
    /// Returns the name of the slide's action group that sets the player layout, creating the group
    /// only if it is missing. Example: a layout name of "Quiz" gives "SetLayout_Quiz", and a second
    /// call for the same slide finds and returns that name without adding another group.
    /// </summary>
    private string GetSetLayoutActionGroup(bwSlide slide)
    {
        string layoutName = GetPlayerLayoutName();

        string playerFrameActGroupWriteAnswer = $"SetLayout_{layoutName}";

        // check if the returned action group is already created.

        foreach (var act in slide.ActionGroups)
        {
            // The match is by exact name, so an existing group with that name is reused whatever
            // actions it holds.
            if (act.Name == playerFrameActGroupWriteAnswer)
                return playerFrameActGroupWriteAnswer;
        }


        // if there is no action group created yet... create it
        var newPlayerFrameActGroupWriteAnswer = new bwActionGroup(playerFrameActGroupWriteAnswer);
        // A new group holds a single action: the player frame action for the layout, the same
        // action answered mode adds directly.
        newPlayerFrameActGroupWriteAnswer.AddAction(Zaldaren.Design.Publish.Player.PlayerUtils.GetPlayerFrameAction(layoutName));

        //adding to the slide so it gets included in the bwSlide
        slide.AddActionGroup(newPlayerFrameActGroupWriteAnswer);
        return playerFrameActGroupWriteAnswer;
    }

    /// <summary>
    /// Default hook with no extra review actions. Overrides return actions that are appended to
    /// every per-quiz review check in both the question-bank and the normal branch.
    /// </summary>
    protected virtual List<bwAction> GetAdditionalReviewModeActions()
    {
        return new List<bwAction>();
    }
}
