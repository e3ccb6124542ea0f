using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Actions.Timers;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using static Zaldaren.Design.Triggers.Variables;
using Zaldaren.Enums;
using Zaldaren.Model.Player;
using Zaldaren.Player;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Controls;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using ElbeLia.Triggers;
using System;
using System.Collections.Generic;
using System.Linq;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Publish
{
    public static class exTriggerPublish
    {
        /// <summary>
        /// Returns true only for the quiz-related actions handled here, so that the caller can fall
        /// back to its own handling when this returns false.
        /// </summary>
        public static bool PublishCustomActions(IActionList actions, IPlayerService service, bwObject bwObject, ITriggerBase trigger, object context, bool reverse = false)
        {
            switch (trigger.Data.Action)
            {
                case Action.submitInteraction:
                    CreateSubmitQuizTrigger(actions, service, bwObject, trigger, context);
                    return true;
                case Action.ReviewQuizSL:
                    CreateReviewQuizTrigger(actions, service, bwObject, trigger, context);
                    return true;
                case Action.SubmitQuizSL:
                    CreateSubmitInteraction(actions, service, bwObject, trigger, context);
                    return true;
                case Action.exitProject:
                    TriggerPublish.CreateExitProjectAction(actions, service, bwObject, trigger, context);
                    return true;
                case Action.ResetQuizSL:
                    CreateResetQuizAction(service, actions, bwObject, trigger, context);
                    return true;
                case Action.PrintQuizResultsSL:
                    CreatePrintQuizResultsTrigger(actions, service, bwObject, trigger, context);
                    return true;
                case Action.FinishQuizSL:
                    CreateFinishQuizTrigger(actions, service, bwObject, trigger, context);
                    return true;
                case Action.BlankSlideFeedbackQM:
                    CreateBlankSlideFeedbackTrigger(actions, service, bwObject, trigger, context);
                    return true;
                case Action.CompleteCourse:
                    TriggerPublish.CreateCompleteCourseAction(actions, service, bwObject, trigger, context);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Uses the review variable of the first question bank slide found in the project; if there
        /// is none, no action is added.
        /// </summary>
        private static void CreateBlankSlideFeedbackTrigger(IActionList actions, IPlayerService service, bwObject bwObject, ITriggerBase trigger, object context)
        {
            IQuestionBankSlide questionBank = null;
            foreach (var scene in ProjectProvider.Current.Scenes)
            {
                foreach (var slide in scene.Slides)
                {
                    questionBank = slide as IQuestionBankSlide;
                    if (questionBank != null)
                    {
                        //Show the sub slide if this is not in review mode, otherwise jump to the next slide
                        bwActIfThen then = new bwActIfThen();
                        // Outside review mode, the feedback layer is shown; in review mode,
                        // playback moves to the next slide instead.
                        then.Condition.Statement = new bwCompare(eCompareOp.eq, $"_player.{questionBank.ReviewModeVar}", eValueType.var, "false", eValueType.boolean);
                        then.ThenActions = new bwActionList();
                        TriggerPublish.CreateShowSlideLayerAction(then.ThenActions, service, bwObject, trigger, trigger.Data.ShowSubSlideGuid, context);
                        then.ElseActions = new bwActionList();
                        TriggerPublish.CreateJumpToNextSlideAction(service, then.ElseActions, bwObject, trigger, context, "_current");
                        actions.AddAction(then);
                        return;
                    }
                }
            }
        }

        private static void CreateFinishQuizTrigger(IActionList actions, IPlayerService service, bwObject bwObject, ITriggerBase trigger, object context)
        {
            // If there is no mastery result slide, the trigger publishes nothing.
            ISlide resultSlide = StoryFile.CurrentProject.QuizManager.GetQMResultSlide();
            if (resultSlide != null)
            {
                TriggerPublish.PublishConditions(new bwActGotoAndPlay(resultSlide.GetAbsoluteKey(context), eValueType.str, "_current", eWndType.normal), service, bwObject, actions, trigger, context);
            }
        }

        /// <summary>
        /// if quiz not specified blindly try and figure out which quiz to reset because it is easier than a major refactor
        /// </summary>
        public static void CreateResetQuizAction(IPlayerService service, IActionList bwevent, bwObject bwObject, ITriggerBase trigger, object context)
        {
            ISlide slide = TriggerPublish.FindSlideFromTrigger(trigger);
            // When the custom action points at a different slide than the trigger's own, that
            // slide decides which quiz is reset.
            if (slide != null && trigger.Data.CustomActionData.Guid != slide.Guid)
            {
                slide = TriggerPublish.FindSlideFromGuid(trigger, trigger.Data.CustomActionData.Guid);
            }

            // FindQuiz falls back to the first results slide in the project when this slide has no
            // results interaction.
            IQuiz quiz = FindQuiz(slide);
            if (quiz == null)
            {
                return;
            }
            List<bwAction> list = new List<bwAction>();
            // The quiz reset goes first, so the timer and review actions that follow work on fresh
            // results.
            list.Add(new bwActResetQuiz(PlayerUtils.BuildPath("_player", quiz.UniqueKey), eValueType.str)); //reset the quiz so we get all the new results

            //reset timers
            if (quiz.Timed)
            {
                // Both timer flags are cleared before the timer restarts, so the restarted timer
                // does not start as stopped or expired.
                list.Add(new bwActAdjustVar(PlayerUtils.BuildPath("_player", quiz.TimerStoppedVariable), eVarOperator.assign, eValueType.boolean, "false"));
                list.Add(new bwActAdjustVar(PlayerUtils.BuildPath("_player", quiz.TimerExpiredVariable), eVarOperator.assign, eValueType.boolean, "false"));
                list.Add(new bwActResetTimer(PlayerUtils.BuildPath("_player", quiz.TimerName)));
            }

            TriggerPublish.PublishConditions(list, service, bwObject, bwevent, trigger, context);

            // Typed answers are added unconditionally, after the conditioned reset actions.
            CreateResetQuizTextFieldsAction(bwevent, quiz);

            // Registers the player-wide retry guard; it adds nothing for quizzes that replay every
            // question.
            CreateResetQuizPlayerBeforeSlideJump(service, trigger, context);

            //put in review mode if being reset
            CreateReviewQuizTrigger(bwevent, service, bwObject, trigger, context, false);
        }

        private static void CreateResetQuizTextFieldsAction(IActionList bwevent, IQuiz quiz)
        {
            //grab all question slides
            foreach (var slide in GetAllQuestionSlides(quiz))
            {
                IFreeFormTextEntryInteractionShape ff = slide.GetInteraction() as IFreeFormTextEntryInteractionShape;
                if (ff != null)
                {
                    //get var of text field so we have the name
                    ITextEntryShape textEntry = ff.Shapes.GetShape(ff.TextEntryGuid) as ITextEntryShape;
                    if (textEntry != null)
                    {
                        IVariable v = textEntry.Project.Variables.Find(textEntry.VariableGuid);
                        if (v != null)
                        {
                            //create full path of player variable
                            string name = PlayerUtils.BuildPath("_player", v.Name);

                            // Assigning an empty literal clears the typed answer so the retried
                            // question starts blank.
                            bwevent.AddAction(new bwActAdjustVar(name, eVarOperator.assign, eValueType.str, "")); //set to empty
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Question banks are expanded into their drawn question slides; other question slides are
        /// returned as they are.
        /// </summary>
        private static IList<IStorylineSlideBase> GetAllQuestionSlides(IQuiz quiz)
        {
            List<IStorylineSlideBase> list = new List<IStorylineSlideBase>();
            var p = ProjectProvider.Current as Story;
            foreach (var item in quiz.GetQuestionIDs())
            {
                var slide = p.GetSlide(item) as IStorylineSlideBase;
                if (slide != null)
                {
                    var qbank = slide as ElbeLia.Quiz.IQuestionBankSlide;
                    if (qbank != null)
                    {
                        foreach (var question in qbank.GetQuestions())
                        {
                            foreach (var bank in p.QuizManager.QuestionBanks)
                            {
                                // Each drawn question is taken from the first bank that holds its
                                // slide; the break prevents duplicates when more than one bank
                                // matches.
                                var s = bank.GetSlide(question.SlideGuid);
                                if (s != null)
                                {
                                    list.Add(s as IStorylineSlideBase);
                                    break;
                                }
                            }

                        }
                    }
                    else
                    {
                        list.Add(slide);
                    }
                }
            }
            return list;
        }


        private static void CreatePrintQuizResultsTrigger(IActionList actions, IPlayerService service, bwObject bwObject, ITriggerBase trigger, object context)
        {
            ProjectFile.ProjectRules.CreatePrintQuizResultsTrigger(actions, service, bwObject, trigger, context);
        }

        /// <summary>
        /// have to allow both submits since either could be used to submit an interaction
        /// </summary>
        private static void CreateSubmitInteraction(IActionList actions, IPlayerService service, bwObject bwObject, ITriggerBase trigger, object context)
        {
            // If the trigger has no ITrigger, the slide is null and nothing is published.
            ISlide slide = trigger.ITrigger != null ? trigger.ITrigger.RootSlide : trigger.ITrigger as ISlide;
            if (slide != null)
            {
                IStorylineSlideBase s = slide as IStorylineSlideBase;
                if (s != null)
                {
                    //setup submit slide event if one does not already exist
                    if (bwObject.Events == null)
                    {
                        bwObject.Events = new List<bwEvent>();
                    }
                    var submitEvent = (bwEvtSubmitSlide)TriggerPublish.FindEventOfType(bwObject.Events, typeof(bwEvtSubmitSlide));

                    //publish submit actions
                    IInteractionBaseShape inter = s.GetInteraction();
                    if (inter != null)
                    {
                        string slideKey = trigger.ITrigger.GetRelativeKey(s, context);
                        TriggerPublish.PublishConditions(inter.GetSubmitAction(trigger.ITrigger, slideKey), service, bwObject, actions, trigger, context);

                        //submit is a complete box so go to next slide if navigation restriction is set
                        if (inter.FeedbackType == InteractionFeedbackType.None && ProjectProvider.Current.PlayerData.MenuFlow != MenuFlow.NoRestriction)
                        {
                            // The group name is "NavigationRestrictionNextSlide_" plus the slide
                            // key, under the slide's relative path.
                            TriggerPublish.PublishConditions(new bwActExeActionGroup(PlayerUtils.BuildPath(slideKey, "NavigationRestrictionNextSlide_" + slide.UniqueKey)), service, bwObject, actions, trigger, context);
                        }
                    }
                }
            }
        }

        private static ISlide GetResultSlideFromTrigger(ITriggerBase trigger)
        {
            // The custom action's slide is preferred; the trigger's own slide is used only when
            // that lookup finds nothing.
            ISlide resultSlide = trigger != null ? TriggerPublish.FindSlideFromGuid(trigger, trigger.Data.CustomActionData.Guid) : null;
            return resultSlide == null && trigger != null ? TriggerPublish.FindSlideFromTrigger(trigger) : resultSlide;
        }

        /// <summary>
        /// Build full path for supplied target variable name
        /// </summary>
        private static string BuildPlayerPath(string target)
        {
            return PlayerUtils.BuildPath("_player", target);
        }

        /// <summary>
        /// Triggers the target quiz's slide to be reset if the quiz's retry mode is only to reset incorrect questions.
        /// </summary>
        /// <param name="service"></param>
        /// <param name="trigger"></param>
        /// <param name="context"></param>
        private static void CreateResetQuizPlayerBeforeSlideJump(IPlayerService service, ITriggerBase trigger, object context)
        {
            //get the result slide of the quiz
            ISlide resultSlide = GetResultSlideFromTrigger(trigger);

            //get the quiz for the slide if available and there is a variable that needs to be set
            IQuiz quiz = FindQuiz(resultSlide);
            // The retry-jump guard is only needed when retrying resets just the incorrect
            // questions; in every other retry mode, all slides are replayed, so nothing is added.
            if (resultSlide == null || quiz == null || !quiz.ResetIncorrectQuestionsOnly)
            {
                return;
            }

            //build path of reset slide jump variable (tracks the first time a slide is jumped into)
            string condition = BuildPlayerPath(quiz.RetryModeFirstSlideJumpVariable);

            //if the current quiz is the result slide where the jump is occuring and it's not the first entry for this event then reset
            bwAnd andConditions = new bwAnd();
            // The guard fires only while this quiz is the one being retried and the first-jump
            // flag is still true, which is set when the retry starts.
            andConditions.AddCompare(eCompareOp.eq, BuildPlayerPath("_currentRetryQuiz"), eValueType.var, quiz.UniqueKey, eValueType.str);
            andConditions.AddCompare(eCompareOp.eq, condition, eValueType.var, BridgeWaterValueHelper.GetBooleanString(true), eValueType.boolean);

            //if first entry into the quiz is the target slide to reset then it won't need to be reset so just exit the event execution
            bwActIfThen then1 = new bwActIfThen(andConditions);
            string tempTarget = BuildPlayerPath("_tempCurrentSlideQuiz");
            // Builds the runtime variable name from a literal prefix plus the jump target's short
            // id, evaluated as an expression. For a target id "abc", this gives "CurrentQuiz_abc".
            then1.AddThenAction(new bwActAdjustVar(tempTarget, eVarOperator.assign, eValueType.str, "CurrentQuiz_"));
            then1.AddThenAction(new bwActAdjustVar(tempTarget, eVarOperator.add, eValueType.var, "_ActTargetSlideShortId"));

            //if the target slide belongs to the quiz being retried, check whether it was already complete
            bwAnd andConditions2 = new bwAnd();
            // The variable must exist before it is compared, because target slides outside any
            // quiz have no such variable.
            andConditions2.Statements.Add(new bwVarExists(tempTarget, eValueType.var));
            andConditions2.AddCompare(eCompareOp.eq, tempTarget, eValueType.str, quiz.UniqueKey, eValueType.str);
            bwActIfThen then2 = new bwActIfThen(andConditions2);
            then1.AddThenAction(then2);
            string wasCompleteVar = BuildPlayerPath("_tempWasComplete");
            // Builds "<target short id>_wasComplete", the same naming pattern as the flag stored
            // by PublishStoreInteractionStatus.
            then2.AddThenAction(new bwActAdjustVar(wasCompleteVar, eVarOperator.assign, eValueType.var, "_ActTargetSlideShortId"));
            then2.AddThenAction(new bwActAdjustVar(wasCompleteVar, eVarOperator.add, eValueType.str, "_wasComplete"));

            //if the slide was already viewed no need in resetting so cancel the event action execution
            bwAnd andConditions3 = new bwAnd();
            // Checks whether the target slide was already complete before the retry started; only
            // those slides are replayed to reset their variables.
            andConditions3.Statements.Add(new bwVarExists(wasCompleteVar, eValueType.var));
            andConditions3.AddCompare(eCompareOp.eq, wasCompleteVar, eValueType.str, BridgeWaterValueHelper.GetBooleanString(true), eValueType.boolean);
            bwActIfThen then3 = new bwActIfThen(andConditions3);
            then2.AddThenAction(then3);
            // Cancelling stops the rest of the before-jump event, so the original jump does not
            // happen while the replacement jump below runs.
            then3.AddThenAction(new bwActCancelEvent());
            //disable before slide event for the sub-slide so the slide doesn't remain viewed for navigation restrictions
            then3.AddThenAction(new bwActAdjustVar(condition, eVarOperator.assign, eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(false)));
            //jump back to the slide so slide variables will get reset and then we will jump back to this current slide
            then3.AddThenAction(new bwActNextViewedSlide(BuildPlayerPath(quiz.UniqueKey), PlayerUtils.BuildPath("_player", resultSlide.Scene.UniqueKey, resultSlide.UniqueKey), quiz.RetryModeStatusFilter, quiz.RetryModeFlashStatusFilter, eValueType.str, eValueType.str));
            // Both branches clear the first-jump flag, so after the first jump the guard never
            // re-enters its inner checks through the outer condition.
            then3.AddElseAction(new bwActAdjustVar(condition, eVarOperator.assign, eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(false)));

            //add the event action(s) to the player service
            service.Content.FindEvent(typeof(bwEvtOnBeforeSlideJump), true).AddAction(then1);
        }

        /// <summary>
        /// Reviews the quiz
        /// </summary>
        /// <param name="review">true if reviewing or false if restarting</param>
        private static void CreateReviewQuizTrigger(IActionList bwevent, IPlayerService service, bwObject bwObject, ITriggerBase trigger, object context, bool review = true)
        {
            ISlide resultSlide = GetResultSlideFromTrigger(trigger);
            IQuiz quiz = FindQuiz(resultSlide);
            if (quiz == null || resultSlide == null)
            {
                return;
            }

            // This runs before the per-question loop so the first-jump flag and the current retry
            // quiz are set before any slide-status actions run.
            if (!review && quiz.ResetIncorrectQuestionsOnly)
            {
                TriggerPublish.PublishConditions(new bwActAdjustVar(PlayerUtils.BuildPath("_player", quiz.RetryModeFirstSlideJumpVariable), eVarOperator.assign, eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(true)), service, bwObject, bwevent, trigger, context);
                // Created once per publish; it holds the key of the quiz being retried, which the
                // before-jump guard compares against.
                service.Content.AddVariable("_currentRetryQuiz", eVarType.str, string.Empty, true);
                //set the current quiz being retried, so the quiz can be used for the slide accessibility so checks such as visited etc. can check the actual quiz instead of the variable which will have been reset 
                TriggerPublish.PublishConditions(new bwActAdjustVar(BuildPlayerPath("_currentRetryQuiz"), eVarOperator.assign, eValueType.str, quiz.UniqueKey), service, bwObject, bwevent, trigger, context);
                service.Content.AddVariable("_tempCurrentSlideQuiz", eVarType.str, string.Empty, false);
                service.Content.AddVariable("_tempWasComplete", eVarType.str, string.Empty, false);
            }

            //set review mode for question slides
            foreach (var questionID in quiz.GetQuestionIDs())
            {
                // Question IDs that no longer resolve to a slide are skipped.
                IStorylineSlideBase questionSlide = resultSlide.Project.GetSlide(questionID) as IStorylineSlideBase;
                if (questionSlide != null)
                {
                    IInteractionBaseShape interaction = questionSlide.GetInteraction();
                    if (interaction != null)
                    {
                        PublishReviewRetryModeActions(bwObject, service, trigger, bwevent, context, quiz, interaction.ReviewModeVar, interaction.RetryModeVar, review);

                        //if retry is being set, go ahead and copy the current status so a proper "wasComplete" flag is there for back navigation 
                        //to verify the slide had been already viewed if the slide being copied its status to was not already viewed
                        if (!review && quiz.ResetIncorrectQuestionsOnly)
                        {
                            // Snapshots completion status before the retry variables reset it, so
                            // back navigation can tell slides that were already viewed.
                            PublishStoreInteractionStatus(service, questionSlide, bwObject, bwevent, trigger, context);
                        }

                        //set the current quiz var for the slides inner workings
                        TriggerPublish.PublishConditions(new bwActAdjustVar(PlayerUtils.BuildPath("_player", interaction.CurrentQuizVar), eVarOperator.assign, eValueType.str, quiz.UniqueKey), service, bwObject, bwevent, trigger, context);
                    }
                    else
                    {
                        // Slides without an interaction are treated as question banks when they
                        // are one.
                        IQuestionBankSlide questionBankSlide = questionSlide as IQuestionBankSlide;
                        if (questionBankSlide != null)
                        {
                            var qs = questionBankSlide.GetQuestions();
                            // Banks that draw no questions are skipped, so they get no review,
                            // retry or redraw actions.
                            if (qs != null && qs.Count > 0)
                            {
                                PublishReviewRetryModeActions(bwObject, service, trigger, bwevent, context, quiz, questionBankSlide.ReviewModeVar, questionBankSlide.RetryModeVar, review);

                                //set the current quiz var for the slides inner workings
                                TriggerPublish.PublishConditions(new bwActAdjustVar(PlayerUtils.BuildPath("_player", questionBankSlide.CurrentQuizVar), eVarOperator.assign, eValueType.str, quiz.UniqueKey), service, bwObject, bwevent, trigger, context);

                                if (!review && quiz.ResetIncorrectQuestionsOnly)
                                {
                                    PublishStoreSlideDrawInteractionStatus(service, questionBankSlide, bwObject, bwevent, trigger, context);
                                }

                                PublishSetCurrentQuizVarActionsForQuestionBankQuestions(quiz, service, questionBankSlide, bwObject, bwevent, trigger, context);

                                //do not redraw for previews of this publish type
                                if (!service.Previewing || (service.PublishType & PlayerWriterType.SelectedSlidesQuestionBank) == 0)
                                {
                                    bwActSetDrawReview actSetRetryReview = new bwActSetDrawReview();
                                    actSetRetryReview.DrawId = PlayerUtils.BuildPath("_player", questionSlide.Scene.UniqueKey, questionBankSlide.UniqueKey);
                                    actSetRetryReview.ReviewMode = review;
                                    TriggerPublish.PublishConditions(actSetRetryReview, service, bwObject, bwevent, trigger, context);
                                }
                            }
                        }
                    }
                }
            }

            // Only review jumps ahead to the next viewed slide. A retry leaves navigation to the
            // trigger's own actions and the before-jump guard.
            if (review)
            {
                //do not redraw for previews
                if (!service.Previewing || (service.PublishType & PlayerWriterType.SelectedSlidesQuestionBank) == 0)
                {
                    // The same review status filter is passed for both filter arguments.
                    TriggerPublish.PublishConditions(new bwActNextViewedSlide(PlayerUtils.BuildPath("_player", quiz.UniqueKey), PlayerUtils.BuildPath("_player", resultSlide.Scene.UniqueKey, resultSlide.UniqueKey), quiz.ReviewModeStatusFilter, quiz.ReviewModeStatusFilter, eValueType.str, eValueType.str), service, bwObject, bwevent, trigger, context);
                }
            }
        }

        private static void PublishReviewRetryModeActions(bwObject bwObject, IPlayerService service, ITriggerBase trigger, IActionList bwevent, object context, IQuiz quiz, string reviewModeVar, string retryModeVar, bool review)
        {
            //set if in review mode
            TriggerPublish.PublishConditions(new bwActAdjustVar(PlayerUtils.BuildPath("_player", reviewModeVar), eVarOperator.assign, eValueType.boolean, review.ToString().ToLowerInvariant()), service, bwObject, bwevent, trigger, context);

            //set if in retry mode
            if (quiz.ResetIncorrectQuestionsOnly)
            {
                // Retry mode is always the inverse of review mode, and it is set only for quizzes
                // that reset just the incorrect questions.
                TriggerPublish.PublishConditions(new bwActAdjustVar(PlayerUtils.BuildPath("_player", retryModeVar), eVarOperator.assign, eValueType.boolean, (!review).ToString().ToLowerInvariant()), service, bwObject, bwevent, trigger, context);
            }
        }

        private static void PublishStoreSlideDrawInteractionStatus(IPlayerService service, IQuestionBankSlide questionBankSlide, bwObject bwObject, IActionList bwEvent, ITriggerBase trigger, object context)
        {
            //for retry process store the status so it can be re-applied when reviewing the slide
            string baseVar = PlayerUtils.BuildPath("_player", questionBankSlide.Scene.UniqueKey, questionBankSlide.UniqueKey);
            foreach (var slide in questionBankSlide.GetQuestionSlides())
            {
                // Each drawn question's status lives under the bank's draw path, not under its own
                // scene.
                PublishStoreInteractionStatus(service, slide, bwObject, bwEvent, trigger, context, baseVar);
            }
        }

        /// <summary>
        /// Store the status of an interaction so it can be restored when reviewing
        /// </summary>
        private static void PublishStoreInteractionStatus(IPlayerService service, IStorylineSlideBase slide, bwObject bwObject, IActionList bwEvent, ITriggerBase trigger, object context, string basePath = null)
        {
            if (basePath == null)
            {
                // Non-bank slides take their status from the scene path; bank questions pass the
                // bank's draw path instead.
                basePath = BuildPlayerPath(slide.Scene.UniqueKey);
            }

            //make sure setting exists
            string var = slide.UniqueKey + "_wasComplete";
            // Registers the wasComplete variable so the assignments below have a declared target,
            // even if no earlier action created it.
            service.Content.AddVariable(var, eVarType.str, string.Empty, true);
            string wasCompleteVar = BuildPlayerPath(var);

            //build status variable
            var interactionStatus = PlayerUtils.BuildPath(basePath, slide.UniqueKey, slide.GetInteraction().InteractionID, "Status");
            bwOr orStatement = new bwOr();
            // A status that is "incomplete" or empty counts as not complete. Any other status,
            // such as correct or incorrect, sets wasComplete to true.
            orStatement.Statements.Add(new bwCompare(eCompareOp.eq, interactionStatus, eValueType.property, "incomplete", eValueType.str));
            orStatement.Statements.Add(new bwCompare(eCompareOp.eq, interactionStatus, eValueType.property, string.Empty, eValueType.str));

            //if the incomplete status is set keep the status var default to false otherwise set to true
            bwActIfThen then1 = new bwActIfThen(orStatement);
            then1.AddThenAction(new bwActAdjustVar(wasCompleteVar, eVarOperator.assign, eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(false)));
            then1.AddElseAction(new bwActAdjustVar(wasCompleteVar, eVarOperator.assign, eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(true)));
            TriggerPublish.PublishConditions(then1, service, bwObject, bwEvent, trigger, context);
        }

        /// <summary>
        /// Set the slide so the inner workings can see which quiz is being reviewed/retried so the correct slides can be shown.
        /// </summary>
        private static void PublishSetCurrentQuizVarActionsForQuestionBankQuestions(IQuiz quiz, IPlayerService service, IQuestionBankSlide questionBankSlide, bwObject bwObject, IActionList bwEvent, ITriggerBase trigger, object context)
        {
            foreach (var slide in questionBankSlide.GetQuestionSlides())
            {
                IInteractionBaseShape inter = slide.GetInteraction();
                if (inter != null)
                {
                    TriggerPublish.PublishConditions(new bwActAdjustVar(PlayerUtils.BuildPath("_player", inter.CurrentQuizVar), eVarOperator.assign, eValueType.str, quiz.UniqueKey), service, bwObject, bwEvent, trigger, context);
                }
            }
        }

        /// <summary>
        /// forced the submit for all the quizzes.
        /// We don't want to only rely on showing results to publish the variable check
        /// </summary>
        private static void CreateSubmitQuizTrigger(IActionList actions, IPlayerService service, bwObject bwObject, ITriggerBase trigger, object context)
        {
            var quiz = FindQuiz(GetResultSlideFromTrigger(trigger));
            if (quiz != null)
            {
                // In combined-results mode, every child quiz is marked complete before the parent
                // at the end, so the parent's results include them.
                if (quiz.ResultsMode == QuizResultsMode.ResultsSlides)
                {
                    // The provider is disposed after the child submissions are published.
                    using (var provider = new SubmitTriggerProvider())
                    {
                        //ensure old complete slides conditions are removed
                        quiz.RemoveInvalidChildCombinedResultSlides(provider);

                        //add complete slides
                        foreach (var sub in quiz.ResultsDataList)
                        {
                            IQuiz subQuiz = StoryFile.CurrentProject.GetQuiz(sub.ID);
                            // Child entries whose quiz no longer exists are skipped.
                            if (subQuiz != null)
                            {
                                // Each child submission is published against a trigger keyed by
                                // the child's ID, so conditions come from that child rather than
                                // the original trigger.
                                SubmitQuizTrigger adjustQuiz = new SubmitQuizTrigger(sub.ID);
                                TriggerPublish.PublishConditions(new bwActSetQuizComplete(PlayerUtils.BuildPath("_player", subQuiz.UniqueKey), eValueType.str), service, bwObject, actions, adjustQuiz, context);
                            }
                        }
                    }
                }

                // The parent quiz is always submitted, whether or not it has combined children.
                TriggerPublish.PublishConditions(new bwActSetQuizComplete(PlayerUtils.BuildPath("_player", quiz.UniqueKey), eValueType.str), service, bwObject, actions, trigger, context);
            }
        }

        /// <summary>
        /// Find the quiz from the current context
        /// </summary>
        public static IQuiz FindQuiz(ISlide slide)
        {
            // A results slide gives its own quiz; any other slide falls back to the first results
            // interaction in scene order.
            IStorylineSlideBase quizSlide = slide as IStorylineSlideBase;
            if (quizSlide != null)
            {
                IResultsInteraction resultInter = quizSlide.GetInteraction() as IResultsInteraction;
                if (resultInter != null)
                {
                    return resultInter.GetQuiz();
                }
            }

            //otherwise just grab the first one we can find
            foreach (var scene in ProjectProvider.Current.Scenes)
            {
                foreach (IStorylineSlideBase s in scene.Slides)
                {
                    var inter = s.GetInteraction() as IResultsInteraction;
                    if (inter != null)
                    {
                        return inter.GetQuiz();
                    }
                }
            }

            // Null when the project has no results slide, so callers skip their actions.
            return null;
        }

    }
}
