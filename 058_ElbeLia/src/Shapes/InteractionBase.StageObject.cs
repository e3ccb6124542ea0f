/*
 * Turns an interaction shape into player objects at publish time and wires the navigation around
 * it. GetStageObject is the entry point: it copies each checked choice into its scoring data,
 * makes sure the slide's next and previous events carry actions, builds the base stage object,
 * registers the interaction on the slide, and adds review overlays and player variables.
 * OnSlideBaseWrite later wraps next-slide actions in an "answered" branch that routes to feedback
 * subslides, keeping the old actions as a fallback. Most routes end in GetNextAction, and
 * GetActionFromTrigger turns a feedback trigger into a single player action. AddKeyPressSubmission
 * binds keys to submitting the interaction.
 */
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Browser;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Resources;
using ElbeLia.Quiz;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Timeline;
using Zaldaren.Timeline.Model;
using Serilog;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Shapes
{
    public abstract partial class InteractionBase : DragDropPanel, IInteractionBaseShape
    {
        /// <summary>
        /// Builds the base stage object, and when it is a scroll area, adds a shuffle group tagged
        /// with this shape. Both Shuffle and Resume take the shape's Shuffle value. Any other stage
        /// object type is returned as the base built it.
        /// </summary>
        protected override bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide)
        {
            bwStageObject stageObject = base.CreateStageObjectInstance(service, slide);

            bwObjScrollArea scrollArea = stageObject as bwObjScrollArea;
            if (scrollArea != null)
            {
                // Setting Tag to this links the shuffle group back to the interaction that created
                // it.
                bwShuffleGroup shuffleGroup = new bwShuffleGroup
                {
                    Shuffle = Shuffle,
                    Resume = Shuffle,
                    Tag = this
                };
                scrollArea.AddObject(shuffleGroup);
            }

            return (bwStageObject)stageObject;
        }
        


        /// <summary>
        /// Copies the Checked state of every choice that is a checked button into that choice's
        /// scoring data, so Correct follows what was checked in the designer. Choices that are not
        /// checked buttons keep their scoring data as it is.
        /// </summary>
        void UpdateScoringData()
        {
            // The null-conditional lets the block run even without an undo manager, since a using
            // statement on null disposes nothing. When a manager exists, these publish-time writes
            // are kept out of the undo history.
            using (UndoManager?.DisableUndoRegistration())
            {
                foreach (IScoringDataProvider x in Choices)
                {
                    if (x is ICheckedButton b)
                    {
                       x.GetScoringDataInstance().Correct = b.Checked;
                    }
                }
            }
        }

        /// <summary>
        /// Subclasses can return false so that a plain next slide is not linked. Draw-slide
        /// navigation is not affected by this setting.
        /// </summary>
        protected virtual bool ShouldLinkToNextSlide { get => true;}
        

        /// <summary>
        /// Adds a next-slide action to the slide's next event only when the root slide has no
        /// next-button trigger of its own. The action is chosen from the slide that comes after
        /// this one and from whether the scene is a slide bank.
        /// </summary>
        public void EnsureNextSlideActionExists(IPlayerService service, bwSlideBase slideBase)
        {
            if (!Slide.RootSlide.HasNextButtonTrigger)
            {
                bwEvtNextSlide nextEvent = (bwEvtNextSlide)TriggerPublish.FindEventOfType(slideBase.Events, typeof(bwEvtNextSlide), true);
                Guid nextSlideGuid = TriggerPublish.FindNextSlideGuid(Slide.RootSlide, service);
                ISlide nextSlide = Project.GetSlide(nextSlideGuid);
                // This is worked out once and used in both branches below. In a slide bank, the
                // action is always "play next draw slide", whether or not a next slide was found.
                bool nextIsDrawSlide = Slide.RootSlide.Scene.IsSlideBank(service);

                bwAction nextQuestionAction = null;
                if (nextSlide != null)
                {
                    // Draw-slide navigation takes precedence over a direct jump, even when a next
                    // slide exists.
                    if (nextIsDrawSlide)
                    {
                        nextQuestionAction = new bwActPlayNextDrawSlide();
                    }
                    else if (ShouldLinkToNextSlide && service.UsesSlide(nextSlide.Guid))
                    {
                        // A direct jump is added only when the player service uses that slide and
                        // ShouldLinkToNextSlide allows it. The key is relative to the current
                        // slide and plays in the current normal window.
                        nextQuestionAction = new bwActGotoAndPlay(Slide.GetRelativeKey(nextSlide, Slide), eValueType.str, "_current", eWndType.normal);
                    }
                }
                else
                {
                    // With no next slide and no slide bank, the action stays null, so nothing is
                    // added.
                    nextQuestionAction = nextIsDrawSlide ? new bwActPlayNextDrawSlide() : null;
                }
                
                

                // nextEvent is looked up only inside this method, so when no action was chosen the
                // event gets nothing.
                if (nextQuestionAction != null)
                {
                   nextEvent.AddAction(nextQuestionAction);
                }
            }
        }

        /// <summary>
        /// Mirrors the next-slide case. Without a previous-button trigger, the previous event gets
        /// a history-back action, with no checks on which slide lies behind.
        /// </summary>
        public void EnsurePrevSlideActionExists(IPlayerService service, bwSlideBase slideBase)
        {
            if (!Slide.RootSlide.HasPrevButtonTrigger)
            {
                bwEvtPrevSlide prevEvent = (bwEvtPrevSlide)TriggerPublish.FindEventOfType(slideBase.Events, typeof(bwEvtPrevSlide), true);

                bwAction prevQuestionAction = new bwActHistoryPrev();

                prevEvent.AddAction(prevQuestionAction);
            }
        }

        /// <summary>
        /// The order matters: scoring data and navigation events are set up first, then the base
        /// stage object is built. The interaction object is made from that stage object and added
        /// to the slide with its LMS id.
        /// </summary>
        public override bwStageObject GetStageObject(IPlayerService service, bwSlideBase slidebase)
        {
            UpdateScoringData();
            EnsureNextSlideActionExists(service, slidebase);
            EnsurePrevSlideActionExists(service, slidebase);

            bwStageObject stageObject = base.GetStageObject(service, slidebase);
            bwSlide slide = slidebase as bwSlide;
            // The slide base is cast to bwSlide for AddInteraction. The interaction is registered
            // only when GetInteractionObject returns one.
            bwInteraction interaction = GetInteractionObject(service, slide, stageObject);
            if (interaction != null)
            {
                interaction.LMSId = LmsID;
                
                slide.AddInteraction(interaction);
            }

            Story story = Project as Story;
            // Review overlays are made only for shapes in review mode inside a stand-alone quiz.
            // One overlay is made for each value of the flag passed in.
            if (HasReviewMode && story.QuizManager.QuizType == QuizType.StandAlone)
            {
                CreateReviewOverlay(service, slidebase, true);
                CreateReviewOverlay(service, slidebase, false);
            }
            // The review-mode variable is always declared, starting as false, whatever the quiz
            // type.
            service.Content.AddVariable(ReviewModeVar, eVarType.boolean, BridgeWaterValueHelper.GetBooleanString(false), true);
            
            // The retry-mode variable is declared only when at least one quiz being published
            // resets only its incorrect questions.
            if (GetQuizzesForPublish().Any(q => q.ResetIncorrectQuestionsOnly))
            {
                service.Content.AddVariable(RetryModeVar, eVarType.boolean, BridgeWaterValueHelper.GetBooleanString(false), true);
            }

            return stageObject;
        }

        /// <summary>
        /// This public hook just forwards to the virtual OnSlideBaseWrite, so subclasses can change
        /// what happens when the slide base is written.
        /// </summary>
        public void NotifySlideBaseWrite(bwSlideBase slideBase)
        {
            OnSlideBaseWrite(slideBase);
        }
        
        /// <summary>
        /// Finds actions setup for the next slide in quiz review mode, that are current being viewed.
        /// This will include "slides" of any type
        /// </summary>
        public bwAction GetNextViewedSlideAction()
        {
            return GetNextSlideInQuizReviewResetModeAction(GetQuizzesForPublish(), (resultSlide, quiz) =>
            {
                return new bwActNextViewedSlide(
                    PlayerUtils.BuildPath("_player", quiz.UniqueKey),
                    PlayerUtils.BuildPath(PlayerUtils.BuildPath("_player", resultSlide.Scene.UniqueKey, resultSlide.UniqueKey)),
                    quiz.ReviewModeStatusFilter, quiz.ReviewModeStatusFilter, eValueType.str, eValueType.str);
            });
        }
        
        /// <summary>
        /// Same chain as GetNextViewedSlideAction, but it uses the retry filters (the normal one
        /// and the flash one). The caller may pass a quiz list; otherwise the quizzes being
        /// published are used.
        /// </summary>
        public bwAction GetNextUnansweredSlideAction(IList<IQuiz> quizzes = null)
        {
            return GetNextSlideInQuizReviewResetModeAction((quizzes ?? GetQuizzesForPublish()), (resultSlide, quiz) =>
            {
                return new bwActNextViewedSlide(
                    PlayerUtils.BuildPath("_player", quiz.UniqueKey),
                    PlayerUtils.BuildPath(PlayerUtils.BuildPath("_player", resultSlide.Scene.UniqueKey, resultSlide.UniqueKey)),
                    quiz.RetryModeStatusFilter, quiz.RetryModeFlashStatusFilter, eValueType.str, eValueType.str);
            });
        }

        /// <summary>
        /// Builds an if / else-if chain with one branch per quiz that has a result slide. Each
        /// branch tests whether the player's current-quiz variable equals that quiz's UniqueKey and
        /// then runs the action built by the delegate. For example, quizzes Q1 and Q2 give: if
        /// current == Q1 then a1, else if current == Q2 then a2, else a debug trace.
        /// </summary>
        bwAction GetNextSlideInQuizReviewResetModeAction(IList<IQuiz> quizzes, Func<ISlide, IQuiz, bwAction> nextQuestionActionCtor)
        {
            var story = Project as Story;
            // An empty list skips the chain and falls back to plain next-slide navigation.
            if (quizzes != null && !quizzes.Any())
            {
                return GetNextAction();
            }

            bwAction firstAction = null;
            bwActIfThen lastIf = null;
            // Quizzes whose result slide cannot be found add no branch to the chain.
            foreach (var quiz in quizzes)
            {
                var resultSlide = story.GetSlide(quiz.ResultSlideGuid);
                
                if (resultSlide != null)
                {
                    var ifQuiz = new bwActIfThen
                    {
                        Condition =
                        {
                            Statement = new bwCompare(eCompareOp.eq,
                                PlayerUtils.BuildPath("_player", CurrentQuizVar),
                                eValueType.var, quiz.UniqueKey, eValueType.str)
                        }
                    };

                    var nextAction = nextQuestionActionCtor(resultSlide, quiz);
                    ifQuiz.AddThenAction(nextAction);

                    // The first if becomes the root that is returned. Each later if is nested in
                    // the else of the one before it, which keeps the chain flat in meaning.
                    if (firstAction == null)
                    {
                        firstAction = ifQuiz;
                    }
                    else
                    {
                        lastIf.AddElseAction(ifQuiz);
                    }

                    lastIf = ifQuiz;
                }
            }

            // No quiz had a result slide, so there is no chain and the default next action is
            // used.
            if (lastIf == null)
            {
                return GetNextAction();
            }

            // The final else only writes a trace message. This covers a current quiz that matches
            // none of this question's quizzes.
            lastIf.AddElseAction(new bwActDebugTrace("WARNING: question is in review or reset mode, but not for any quiz that it's a part of"));

            

            return firstAction;
        }

        /// <summary>
        /// Picks the default forward action. Inside a question bank scene it plays the next draw
        /// slide. Otherwise it jumps to the next sibling slide if one exists, and if not, it runs
        /// the next-button action group.
        /// </summary>
        public bwAction GetNextAction()
        {
            if (Slide.RootSlide.Scene is IQuestionBankScene)
            {
                return new bwActPlayNextDrawSlide();
            }
            var slides = Slide.Slides.Cast<ISlideBase>().ToList();
            // Worked example: with three slides and this one at index 2, 2 + 1 < 3 is false, so
            // the action-group branch is taken.
            if (Slide.Index + 1 < slides.Count)
            {
                var nextSlide = slides[Slide.Index + 1];
                return new bwActGotoAndPlay(Slide.GetRelativeKey(nextSlide, Slide), eValueType.str, "_current", eWndType.normal);
            }
            else
            {
                // On the last slide there is no sibling to jump to, so control goes to the group
                // the next button runs.
                return new bwActExeActionGroup("ActGrpOnNextButtonClick");
            }
        }

        /// <summary>
        /// Rewrites the slide's next-slide events when the root slide has internal branching. Their
        /// existing actions move into the else part of an "Answered" test, and the then part gets
        /// the feedback routing.
        /// </summary>
        protected virtual void OnSlideBaseWrite(bwSlideBase slideBase)
        {
            if (FeedbackType != InteractionFeedbackType.ByInteraction)
            {
                ITriggerBranching branching = Slide.RootSlide;
                if (branching != null)
                {
                    if (branching.HasBranching(TriggerBranchingType.Internal))
                    {
                        foreach (bwEvent evt in slideBase.Events)
                        {
                            if (evt is bwEvtNextSlide nextSlide && evt.Actions != null)
                            {
                                // Need to put these actions in an if-else.
                                var oldActions = new List<bwAction>();
                                // The actions are copied before Clear so they can be put back
                                // later as the fallback and as defaults for the branches.
                                foreach (bwAction action in nextSlide.Actions.Actions)
                                {
                                    oldActions.Add(action);
                                }

                                nextSlide.Actions.Actions.Clear();

                                // The test compares the interaction's Answered player variable
                                // with the boolean true.
                                bwActIfThen ifReview =
                                    new bwActIfThen(
                                        new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath(InteractionID, "Answered"),
                                            eValueType.var, "true", eValueType.boolean));
                                nextSlide.AddAction(ifReview);



                                if (FeedbackType == InteractionFeedbackType.ByInteraction)
                                {
                                    // Interaction is either correct of incorrect. Just use one overlay
                                    PublishReviewModeBranchingByInteraction(ifReview, oldActions);
                                }
                                else
                                {
                                    // Interaction is user-answer-id, which must be sent to the player. 
                                    PublishReviewModeBranchingByChoice(ifReview, oldActions);
                                }

                                // Run the other actions in the else, if review branch fails.
                                foreach (var bwAction in oldActions)
                                {
                                    // The original actions run whenever the interaction has not
                                    // been answered.
                                    ifReview.AddElseAction(bwAction);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A survey routes to its thank-you subslide, if it has one. Otherwise it nests an if on
        /// Status == "correct" and routes to the correct or the incorrect feedback subslide. Each
        /// side falls back to the old actions, and then to GetNextAction.
        /// </summary>
        void PublishReviewModeBranchingByInteraction(bwActIfThen ifReview, List<bwAction> oldActions)
        {
            // IsSurvey also covers interaction subtypes and unscored shapes, so all of these use
            // one thank-you route.
            if (IsSurvey)
            {
                // This assumes a survey, or essay (essey in 360 is the same as a survey)
                var threadSlide = ThankYouFeedbackSubslideForPublish;
                bwAction threadAction = null;
                if (threadSlide != null)
                {
                   var trigger = GetSubSlideTrigger(threadSlide, false);
                   if (trigger != null)
                   {
                       threadAction = GetActionFromTrigger(trigger);
                   }
                }

                AddThenAction(threadAction, oldActions, ifReview);
            }
            else
            {
                // Status is compared as a string with "correct". Any other status takes the else
                // side.
                bwActIfThen ifCorrect = new bwActIfThen(new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath(InteractionID, "Status"), eValueType.var,
                    "correct",
                    eValueType.str));
                ifReview.AddThenAction(ifCorrect);

                var cSlide = CorrectFeedbackSubslideForPublish;
                bwAction correctAction = null;
                if (cSlide != null)
                {
                    var trigger = GetSubSlideTrigger(cSlide, false);
                    if (trigger != null)
                    {
                        correctAction = GetActionFromTrigger(trigger);
                    }
                }
                AddThenAction(correctAction, oldActions, ifCorrect);

                var iSlide = IncorrectFeedbackSubslideForPublish;
                bwAction incorrectAction = null;
                if (iSlide != null)
                {
                    var trigger = GetSubSlideTrigger(iSlide, false);
                    if (trigger != null)
                    {
                        incorrectAction = GetActionFromTrigger(trigger);
                    }
                }



                // The else side has the same priority as AddThenAction: first the incorrect
                // feedback action, then the old actions, then the default next action.
                if (incorrectAction != null)
                {
                    ifCorrect.AddElseAction(incorrectAction);
                }
                else if (oldActions.Count > 0)
                {
                    foreach (bwAction act in oldActions)
                    {
                        ifCorrect.AddElseAction(act);
                    }
                }
                else
                {
                    ifCorrect.AddElseAction(GetNextAction());
                }
            }
        }

        /// <summary>
        /// Builds an else-if chain on UserAnswerId, with one branch per choice shape, each routing
        /// to that choice's feedback subslide. Example: choices A and B give: if id == A then
        /// feedbackA, else if id == B then feedbackB, else the shape's own feedback if it has any,
        /// else the next action.
        /// </summary>
        void PublishReviewModeBranchingByChoice(bwActIfThen ifReview, List<bwAction> oldActions)
        {
            bwActIfThen lastIf = null;
            foreach (var x in ChoiceShapes)
            {
                // The compared value is the raw UniqueKey of the choice, not the "choice_" id
                // built by ChoiceIdFromId.
                bwActIfThen subIf = new bwActIfThen(new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath(InteractionID, "UserAnswerId"), eValueType.var, x.UniqueKey, eValueType.str));

                var subSlide = GetSubSlide(((IScoringDataProvider)x).GetScoringDataInstance().FeedbackGuid);
                bwAction action = null;
                if (subSlide != null)
                {
                    var trigger = GetSubSlideTrigger(subSlide, false);
                    if (trigger != null)
                    {
                        action = GetActionFromTrigger(trigger);
                    }
                }
                AddThenAction(action, oldActions, subIf);

                // The first choice's if goes into ifReview's then list. Each later one is chained
                // into the else of the one before.
                if (lastIf == null)
                {
                    ifReview.AddThenAction(subIf);
                }
                else
                {
                    lastIf.AddElseAction(subIf);
                }
                lastIf = subIf;
            }

            // The shape's own feedback subslide, when it has a trigger, becomes the final else.
            // With no choices at all, it becomes the review's then action.
            if (HasScoringData)
            {
                var incorrectId = GetScoringDataInstance().FeedbackGuid;
                var subSlide = GetSubSlide(incorrectId);
                if (subSlide != null)
                {
                    var trigger = GetSubSlideTrigger(subSlide, false);
                    if (trigger != null)
                    {
                        var action = GetActionFromTrigger(trigger);
                        if (lastIf != null)
                        {
                            lastIf.AddElseAction(action);
                        }
                        else
                        {
                            ifReview.AddThenAction(action);
                        }
                    }
                }
            }



            // If nothing was found, need to jump off somewhere. Continue
            if (lastIf != null)
            {
                // An empty final else gets the next action, so no answer id falls through with
                // nothing to do.
                if (lastIf.ElseActions == null || lastIf.ElseActions.Count == 0)
                {
                    lastIf.AddElseAction(GetNextAction());
                }
            }

            // This also covers the case where there are no choices and no shape feedback: the
            // answered branch then still moves forward.
            if (ifReview.ThenActions == null || ifReview.ThenActions.Count == 0)
            {
                ifReview.AddThenAction(GetNextAction());
            }
        }

        /// <summary>
        /// Adds to ifThen's then list in order of priority: the given action alone if it is not
        /// null, otherwise all the old actions, otherwise GetNextAction.
        /// </summary>
        void AddThenAction(bwAction action, List<bwAction> oldActions, bwActIfThen ifThen)
        {
            if (action != null)
            {
                ifThen.AddThenAction(action);
                return;
            }
            if (oldActions.Count > 0)
            {
                foreach (bwAction act in oldActions)
                {
                    ifThen.AddThenAction(act);
                }
            }
            else
            {
                ifThen.AddThenAction(GetNextAction());
            }
        }

        /// <summary>
        /// Maps a feedback subslide trigger to one player action. It starts from GetNextAction and
        /// replaces it only for jump-to-slide and exit-project triggers whose target resolves. Any
        /// other trigger action stays as the default.
        /// </summary>
        bwAction GetActionFromTrigger(ITriggerBase trigger)
        {
            bwAction action = GetNextAction();
            if (trigger.Data.Action == Action.jumpToSlide)
            {
                if (trigger.Data.ActionSubType == ActionSubType.JumpToNext)
                {
                    action = GetNextAction();
                }
                else if (trigger.Data.ActionSubType == ActionSubType.JumpToPrevious)
                {
                    action = new bwActHistoryPrev();
                }
                else if (trigger.Data.ActionSubType == ActionSubType.Specific)
                {
                    // When the slide id cannot be found, the default next action is kept. The key
                    // used is absolute, not relative as in GetNextAction.
                    var jumpTo = Project.FindSlideFromGuid(trigger.Data.JumpToSlideGuid);
                    if (jumpTo != null)
                    {
                        action = new bwActGotoAndPlay(jumpTo.GetAbsoluteKey(Slide), eValueType.str, "_current", eWndType.normal);
                    }
                }
            }
            else if (trigger.Data.Action == Action.exitProject)
            {
                // Exit goes to the quiz manager's result slide when results are shown. If that
                // slide is missing, the default next action stays.
                var manager = StoryFile.CurrentProject.QuizManager;
                if (manager.ShowResult)
                {
                    var resultSlide = manager.GetQMResultSlide();
                    if (resultSlide != null)
                    {
                        action = new bwActGotoAndPlay(resultSlide.GetAbsoluteKey(Slide), eValueType.str, "_current", eWndType.normal);
                    }
                }
                else
                {
                    // Without a result slide, exit either closes the player or opens the finish
                    // URL in the same window.
                    if (manager.NoResultSlideFinishAction == ResultFinishAction.CloseWindow)
                    {
                        action = new bwActClosePlayer();
                    }
                    else
                    {
                        action = new bwActOpenUrl(manager.NoResultSlideFinishUrl, "_self");
                    }
                }
            }
            return action;
        }

        /// <summary>
        /// Binds key presses to submission, either on the text entry object when one is given or on
        /// the slide. The action runs the slide's submit-button group when that group has actions;
        /// otherwise it evaluates this interaction directly.
        /// </summary>
        protected virtual void AddKeyPressSubmission(bwSlideBase slidebase, bwStageObject textEntry)
        {
            List<bwEvent> keyboardEvts = new List<bwEvent>();
            // A key-press event for code 13 with no modifiers is always registered, whatever the
            // shortcut setting.
            var evt = new bwEvtKeyPressed(13, false, false, false);
            keyboardEvts.Add(evt);
            if (ShortcutKeys != Keys.None)
            {
                // A Keys value holds modifier flags in its upper 16 bits and the key code in the
                // lower 16. Each flag bit is tested on its own and passed in the order the
                // constructor takes them.
                var modifiersCode = (int) ShortcutKeys & -65536;
                var ctrl = (modifiersCode & 65536) == 65536;
                var alt = (modifiersCode & 131072) == 131072; 
                var shift = (modifiersCode & 262144) == 262144;
                var keyCode = (int) ShortcutKeys & 65535;
                // A shortcut whose key code is 13 is skipped, so that key is not bound a second
                // time, whatever modifiers the shortcut has.
                if (keyCode != 13)
                {
                    keyboardEvts.Add(new bwEvtKeyPressed(keyCode, ctrl, alt, shift));
                }
            }

            var submitAct = TriggerPublish.FindActionGroup(slidebase, "ActGrpOnSubmitButtonClick");
            bwAction action;
            if (submitAct != null && submitAct.Actions?.Count > 0)
            {
                // The path to the group is relative to the text entry when there is one, and
                // otherwise absolute from the slide.
                action = new bwActExeActionGroup(textEntry == null ? PlayerUtils.BuildPath(slidebase.AbsoluteId, "ActGrpOnSubmitButtonClick") : PlayerUtils.BuildPath(textEntry.GetRelativeId(slidebase), "ActGrpOnSubmitButtonClick"));
            }
            else
            {
                var evalInteractionAction = new bwActEvalInteraction();
                // The interaction id gets the text entry's relative id as a prefix when the keys
                // are bound to a text entry.
                evalInteractionAction.InteractionId = textEntry != null ? PlayerUtils.BuildPath(textEntry.GetRelativeId(slidebase), InteractionID) : InteractionID;
                action = evalInteractionAction;
            }

            // Every event shares the same action instance.
            foreach (bwEvent ev in keyboardEvts)
            {
                if (textEntry != null)
                {
                    textEntry.AddEvent(ev);
                }
                else
                {
                    slidebase.AddEvent(ev);
                }
                ev.AddAction(action);
            }
        }

        public virtual eInteractionType PublishInteractionType => eInteractionType.hotspot;

        /// <summary>
        /// True for survey and interaction subtypes, and for any shape with no score type. Such
        /// shapes use the single thank-you feedback route.
        /// </summary>
        public bool IsSurvey
        {
            get
            {
                var subType = InteractionTypeDataValues.GetInteractionSubType(InteractionType);
                return subType == InteractionSubType.Survey ||
                       subType == InteractionSubType.Interaction ||
                       ScoreType == InteractionScoreType.None;
            }
        }

       
        public bool IsInteraction => InteractionTypeDataValues.GetInteractionSubType(InteractionType) == InteractionSubType.Interaction;

        public virtual bool IsTracked => true;

        /// <summary>
        /// The id is built once from the interaction GUID and cached, so repeated calls return the
        /// same string.
        /// </summary>
        public string InteractionID
        {
            get
            {
                if (string.IsNullOrEmpty(interactionId))
                {
                    interactionId = CommonUtils.GetUniqueKey(InteractionIdGuid);
                }
                return interactionId;
            }
        }

        Guid InteractionIdGuid => interactionIdGuid;


        protected string ChoiceIdFromShape(IShape s)
        {
            return ChoiceIdFromId(s.UniqueKey);
        }

        /// <summary>
        /// Example: the id "abc" gives "choice_abc". StatementIdFromID does the same with the
        /// "statement_" prefix.
        /// </summary>
        public string ChoiceIdFromId(string id)
        {
            return $"choice_{id}";
        }
        
        protected string StatementIdFromShape(IShape s)
        {
            return StatementIdFromID(s.UniqueKey);
        }

        protected string StatementIdFromID(string id)
        {
            return $"statement_{id}";
        }

        /// <summary>
        /// Gets the correct "MaxPoints"
        /// </summary>
        public int MaxPoints => CorrectPoints;
    }
}
