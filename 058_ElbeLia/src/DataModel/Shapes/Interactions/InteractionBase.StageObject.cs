using System;
using System.Collections.Generic;
using System.Linq;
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
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Triggers;
using Zaldaren.Player;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    public abstract partial class InteractionBase<TModel> : DragDropPanel<TModel>, IInteractionBaseShape where TModel : InteractionBaseShapeModel, new()
    {
        #region Methods
        protected override bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide)
		{
            // if the interaction shouldshuffle - wrap it in a shuffle group!
			bwStageObject so = base.CreateStageObjectInstance(service, slide);

			// Only scroll-area stage objects get the shuffle group. Other objects are returned
			// unchanged.
			bwObjScrollArea sa = so as bwObjScrollArea;
			if (sa != null)
			{
				bwShuffleGroup sg = new bwShuffleGroup {Shuffle = Shuffle};

			    // Resume follows Shuffle.
			    sg.Resume = Shuffle;
				sg.Tag = this;
				// we must always have the container; even if it's not shuffling right now; reserialization might allow it to shuffle
				sa.AddObject(sg);
			}

            return so;
		}
        // notification for publish that it's safe to update choice/statement id mapping in metadata
        public void NotifySlideBaseWrite(bwSlideBase slideBase)
        {
            OnSlideBaseWrite(slideBase);
        }

	    private void UpdateScoringData()
	    {
	        // The scoring update is kept out of undo history. The null-conditional yields a null
	        // using target, which is allowed.
	        using (UndoManager?.DisableUndoRegistration()) // disable undo registration while we adjust scoring data
	        {
               	foreach (IScoringDataProvider np in Choices)
		        {
		            // Only choices that are checked buttons carry a correctness flag. Other
		            // scoring providers are left unchanged.
		            ICheckedButton ck = np as ICheckedButton;
		            if (ck != null)
		            {
		                np.GetScoringDataInstance().Correct = ck.Checked;
		            }
		        }

	        }
		   
		}

        /// <summary>
        /// Say whether the interaction's next button should link to the next slide (default, true)
        /// </summary>
        protected virtual bool ShouldLinkToNextSlide
	    {
	        get
	        {
	           return true;
	        }
	    }

        // make sure this slide has a next button handler that's either PlayNextDrawSlide[Any] or NextSlide
        // if there's no next button handler because there's a button defined with next button behavior, it's fine
        public void EnsureNextSlideActionExists(IPlayerService service, bwSlideBase slideBase)
        {
            // if the user defines their own tirggers and they have next button branching triggers  defined, they should've already built in to thier next button event. don't double add.
            // in the XML I've confirmed this works both in Chrome SCORM and Browser mode.
            if (!Slide.RootSlide.HasNextButtonTrigger)
            { 
                // let it be overridden
                bwEvtNextSlide ev = (bwEvtNextSlide)TriggerPublish.FindEventOfType(slideBase.Events, typeof(bwEvtNextSlide));
                // The next slide is looked up by guid. A null result means no next slide is
                // defined.
                Guid nextSlideGuid = TriggerPublish.FindNextSlideGuid(Slide, service);
                ISlide nextSlide = Project.GetSlide(nextSlideGuid);
                // Slide-bank scenes always draw the next bank slide, whether or not a next slide
                // is defined.
                bool isSlideBank = ((IShapeContainer)Slide.RootSlide).Scene.IsSlideBank(service);
                bwAction nextButtonAction = null;
                if (nextSlide != null)
                {
                    if (isSlideBank)
                    {
                        nextButtonAction = new bwActPlayNextDrawSlide();
                    }
                    else if (ShouldLinkToNextSlide && service.UsesSlide(nextSlide.Guid))
                    { 
                            // this handles when you want to link to anoter slide to show results!! (don't redefine it if the user has defined it for us already - only do it if it's a slide being published)
                            nextButtonAction = new bwActGotoAndPlay(Slide.GetRelativeKey(nextSlide, Slide));
                    }
                }
                else
                {
                    // no slide for next button is defined?
                    if (isSlideBank)
                    {
                        nextButtonAction = new bwActPlayNextDrawSlide();
                    }
                }

                // only add an action if we have one to write.
                // if we don't, it's either a non-flash publish or the slide has branching to follow.

                if (nextButtonAction != null)
                {
                    ev.AddAction(nextButtonAction);
                }
            }
        }

        public void EnsurePrevSlideActionExists(IPlayerService service, bwSlideBase slideBase)
		{
            // if the user defines their own tirggers and they have next button branching triggers  defined, they should've already built in to thier next button event. don't double add.
            // in the XML I've confirmed this works both in Chrome SCORM and Browser mode.
            if (!Slide.RootSlide.HasPrevButtonTrigger)
            {
                bwEvent ev =
                    (bwEvtPrevSlide) TriggerPublish.FindEventOfType(slideBase.Events,
                        typeof(bwEvtPrevSlide));

                ev.AddAction(new bwActHistoryPrev()); // default action if nothing is defined
            }
        }

        public override bwStageObject GetStageObject(IPlayerService service, bwSlideBase slidebase)
        {
            // Correct flags are synced from the choices' checked state before anything is
            // published. This runs before the base stage object is built, which reads this data.
            UpdateScoringData();
                
            // The next and previous handlers are added before the base class writes the slide.
            EnsureNextSlideActionExists(service, slidebase);
			EnsurePrevSlideActionExists(service, slidebase);
            bwStageObject so = base.GetStageObject(service, slidebase);

            bwSlide slide = slidebase as bwSlide;
            bwInteraction inter = GetInteractionObject(service, slide, so);

            // Only a non-null interaction object is registered on the slide. Here slidebase is
            // assumed to be a bwSlide.
            if (inter != null)
            {
                inter.LMSId = LmsID;
                slide.AddInteraction(inter);
            }
           
            // we should always publish review vars - even if you don't have review data associated, we still set the var to false

            // Do our quizzing interactions have "review mode" branching defined?
            // Don't have review mode if the quiz is 360
            Story story = Project as Story;
            // Review overlays are only created for standard quizzes.
            if (HasReviewMode && story.QuizManager.QuizType == QuizType.Standard)
            { 
                // a review variable for the player that controls whether data overlays are shown
                CreateReviewOverlay(service, slidebase, true); // create health buddy data overlay
                CreateReviewOverlay(service, slidebase, false); // create flash review data overlay
            }

            // Always make sure we publish the review and retry vars regardless even if we dont actually get our
            // review data overlays published as this will effect feedback image overlays if not set
            service.Content.AddVariable(ReviewModeVar, eVarType.boolean, BridgeWaterValueHelper.GetBooleanString(false));

            // if any of our questions have reset for incorrect answers do the same
            if (GetQuizzesForPublish().Any(q => q.ResetIncorrectQuestionsOnly))
            {
                service.Content.AddVariable(RetryModeVar, eVarType.boolean, BridgeWaterValueHelper.GetBooleanString(false));
            }

            return so;
        }

        public bwAction GetNextViewedSlideAction()
        {
            return GetNextSlideInQuizReviewResetModeAction(GetQuizzesForPublish(), (resultSlide, quiz) => 
                new bwActNextViewedSlide(
                    PlayerUtils.BuildPath("_player", quiz.UniqueKey),
                    PlayerUtils.BuildPath(PlayerUtils.BuildPath("_player", ((IShapeContainer)resultSlide).Scene.UniqueKey, resultSlide.UniqueKey)),
                    quiz.ReviewModeStatusFilter, quiz.ReviewModeStatusFilter));
        }

        public bwAction GetNextUnansweredSlideAction(IList<IQuiz> quizzes = null)
        {
            return GetNextSlideInQuizReviewResetModeAction(quizzes ?? GetQuizzesForPublish(),
                (resultSlide, quiz) => new bwActNextViewedSlide(
                    PlayerUtils.BuildPath("_player", quiz.UniqueKey),
                    PlayerUtils.BuildPath(PlayerUtils.BuildPath("_player", ((IShapeContainer)resultSlide).Scene.UniqueKey, resultSlide.UniqueKey)),
                    quiz.RetryModeStatusFilter, quiz.RetryModeFlashStatusFilter));
        }

        private bwAction GetNextSlideInQuizReviewResetModeAction(IList<IQuiz> quizzes, Func<ISlide, IQuiz, bwAction> nextQuestionActionCtor)
		{
            Story story = Project as Story;
            // A non-null empty list goes straight to the plain next action. A null list is not
            // caught here and reaches the foreach.
            if (quizzes != null && !quizzes.Any())
            { 
                return GetNextAction();
            }

            bwAction rootAction = null;
            bwActIfThen lastIf = null;

            foreach (IQuiz quiz in quizzes)
            {
 
                // Null reference exceptions when publishing an empty quiz. 
                //  1) create a new quiz
                //  2) Add interaction(s)
                //  3) Delete interaction(s) 

                ISlide resultSlide = story.GetSlide(quiz.ResultSlideGuid);

                // A quiz whose result slide cannot be found, such as an emptied quiz, is skipped
                // instead of failing publish.
                if (resultSlide == null)
                {
                    continue;
                }

                // then or if
                bwActIfThen ifTrue = new bwActIfThen();

                // Each quiz contributes one test of the player's current-quiz variable against
                // that quiz's key. The tests are chained through their else branches, so the first
                // matching quiz wins.
                ifTrue.Condition.Statement = new bwCompare(eCompareOp.eq,
                    PlayerUtils.BuildPath("_player", CurrentQuizVar),
                    eValueType.var, quiz.UniqueKey, eValueType.str);

                // second step is the check the question it has been seen (retry slide mode - check next question, normal mode - results slide)

                bwAction reviewAction = nextQuestionActionCtor(resultSlide, quiz);

                // if none are unseen, play the review slide
                ifTrue.AddThenAction(reviewAction);

                // The first if becomes the returned root, and each later if hangs off the previous
                // one's else, forming an if / else-if ladder.
                if (rootAction == null)
                {
                    // we are the root!
                    rootAction = ifTrue;
                }
                else
                {
                    // if we are not the root, hang off the else of the previous item
                    lastIf.AddElseAction(ifTrue);
                }

                lastIf = ifTrue;
            }

            // When every quiz was skipped, no if was built, so the plain next action is returned
            // instead of a null root.
            if (lastIf == null)
            {
                return GetNextAction();
            }

            // if the quiz result is none of the using quizzes?

            lastIf.AddElseAction(new bwActDebugTrace("WARNING: question is in review or reset mode, but not for any quiz that it's a part of"));

            return rootAction;
		}

        public bwAction GetNextAction()
        {
            // in a question bank scene? next should only play next draw bank slide 4530
            if (((IShapeContainer)Slide.RootSlide).Scene is IQuestionBankScene)
            {
                return new bwActPlayNextDrawSlide();
            }
            else if (Slide.Index + 1 < Slide.Slides.Count)
            {
                // if we have to issue a next slide, make sure that's ok; if not it must be a paste where the next thing is at the end
                ISlideBase nextSlide = Slide.Slides[Slide.Index + 1] as ISlideBase;
                return new bwActGotoAndPlay(Slide.GetRelativeKey(nextSlide, Slide));
            }
            else
            {
                return new bwActExeActionGroup("ActGrpOnNextButtonClick");
            }
        }

        protected virtual void OnSlideBaseWrite(bwSlideBase slideBase)
        {
            // First, check if we want NOT to do anything if there's no feedback whatsoever defined
            if (FeedbackType == InteractionFeedbackType.None)
                return;

            // if no conditional branching is in effect, don't bother coding for it in flash
            ITriggerBranching branching = Slide.RootSlide;
            // Without conditional branching on the root slide, the next event is left unchanged.
            if (branching == null || !branching.HasBranching(TriggerBranchingType.Conditional)) return;

            // Now we know that there IS some feedback defined - so we need to get the next slide

            foreach (bwEvent evt in slideBase.Events)
            {
                // we can't change the submit event, but we can add an else onto it that re-routes to the next slide if we aren't reviewing - best way to know if it gets into there is to check for an event for the next action, adding our else around that
                bwEvtNextSlide nz = evt as bwEvtNextSlide;

                // Only next-slide events are rewritten. Events without an action list are skipped.
                if (nz != null && nz.Actions != null)
                {
                    // Notes: 2 and 3 below are done for a specific reason: Normally, you would just add code to the actions to gate them with the If within each action (since these are defaults that may follow the submit action).

                    // 1. Move everything that was in the event into a local array of actions; so we can re-write them
                    List<bwAction> actions = new List<bwAction>();
                    foreach (bwAction ba in nz.Actions.Actions)
                        actions.Add(ba);

                    // 2. Clear the array of actions on the event
                    nz.Actions.Actions.Clear();

                    // Create an if Thenelse for the whole event scope - this gets added to the event after we configure it below
                    bwActIfThen top =
                        new bwActIfThen(new bwCompare(eCompareOp.eq,
                            PlayerUtils.BuildPath(InteractionID, "Answered"),
                            eValueType.Reference, "true", eValueType.boolean));

                    // then check what we have for feedback:

                    // 3. Add the new if to the event; the previous actions become its else
                    nz.AddAction(top);
                    
                    if (FeedbackType == InteractionFeedbackType.PerInteraction)
                    {
                        PublishReviewModeBranchingByInteraction(top, actions);
                    }
                    else
                    {
                        PublishReviewModeBranchingByChoice(top, actions);
                    }

                    // These saved actions run when the interaction has not been answered, which is
                    // the normal next-button behavior.
                    foreach (bwAction ba in actions)
                        top.AddElseAction(ba);
                }
            }
        }

        private void PublishReviewModeBranchingByInteraction(bwActIfThen ifReview, List<bwAction> oldActions)
        {
            // we already held reference to these inside the If - just don't want them inside the Submit action immediately

            // Add Then action: If there are feedbacks - goto the right one (You could only have a correct, survey or thank you slide for a whole interaction depending on its type)

            if (IsSurvey)
            {
                // "isSurvey" here really means "we only have a thank you subslide" (it's more complex now)
                ISubSlide thankYou = ThankYouFeedbackSubslideForPublish;
                bwAction ta = null;

                if (thankYou != null)
                {
                    ITriggerBase tgt = GetSubSlideTrigger(thankYou);
                    if (tgt != null)
                    {
                        ta = GetActionFromTrigger(tgt);
                    }
                }
                AddThenAction(ta, oldActions, ifReview);
            }
            else
            {
                // Then add an if that sends the user to the "correct" or "incorrect" slide (i'm only dealing with "when" events here)
                bwActIfThen correctIncorrect = new bwActIfThen(new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath(InteractionID, "Status"),
                        eValueType.Reference, "correct", eValueType.str));

                ifReview.AddThenAction(correctIncorrect);


                ISubSlide correctSubSlide = CorrectFeedbackSubslideForPublish;

                // determine what to do for the correct answer
                bwAction correct = null;
                if (correctSubSlide != null)
                {
                    ITriggerBase tgtCorrect = GetSubSlideTrigger(correctSubSlide);
                    if (tgtCorrect != null)
                    {
                        correct = GetActionFromTrigger(tgtCorrect);
                    }
                }
                AddThenAction(correct, oldActions, correctIncorrect);

                ISubSlide incorrectSubSlide = IncorrectFeedbackSubslideForPublish;

                // determine what to do for the incorrect answer
                bwAction incorrect = null;
                if (incorrectSubSlide != null)
                {
                    ITriggerBase tgtIncorrect = GetSubSlideTrigger(incorrectSubSlide);
                    if (tgtIncorrect != null)
                    {
                        incorrect = GetActionFromTrigger(tgtIncorrect);
                    }
                }

                // When the incorrect case has no feedback trigger, the saved actions run; when
                // there are none, the default next action runs.
                if (incorrect != null)
                {
                    correctIncorrect.AddElseAction(incorrect);
                }
                else if (oldActions.Count > 0) // add the old actions
                {
                    foreach (bwAction act in oldActions)
                        correctIncorrect.AddElseAction(act);
                }
                else
                {
                    correctIncorrect.AddElseAction(GetNextAction()); // defauklt - play tehn ext slide
                }

            }

        }

        private void PublishReviewModeBranchingByChoice(bwActIfThen ifReview, List<bwAction> oldActions)
        {
            // Now deal with the If for feedback per question (goto each Feedback slide)
            // Ultimately we want the single review if to have a GOTO for each choice:
            // Eg If UserMultipleChoiceAnswerID = 47 then goto MyModifiedFeedbackChoiceSlide Else if InteractionIDzvwuPGV7kUChG6gavnAGpw_ Status = Correct then goto MyModifiedCorrectResponseSlide Else if InteractionIDzvwuPGV7kUChG6gavnAGpw_ Status = Incorrect then goto MyModifiedIncorrectResponseSlide End If
            // Sooo.. we need a nested set of ifs that ladders up each choice/statement
            bwActIfThen nextIf = null;

            foreach (IShape shape in ChoiceShapes)
            {
                bwActIfThen eachChoice =
                    new bwActIfThen(new bwCompare(eCompareOp.eq,
                        PlayerUtils.BuildPath(InteractionID, "UserAnswerId"), eValueType.Reference, shape.UniqueKey, eValueType.str));

                ISubSlide ss = GetSubSlide(((IScoringDataProvider)shape).GetScoringDataInstance().FeedbackGuid);
                bwAction choiceAction = null;
                if (ss != null)
                {
                    ITriggerBase tb = GetSubSlideTrigger(ss);
                    if (tb != null)
                    {
                        choiceAction = GetActionFromTrigger(tb);
                    }
                }

                AddThenAction(choiceAction, oldActions, eachChoice); // either adds the nav OR adds it to the next slide if none is defined; to keep ordering of actions

                // now add this each if to the nest inside the Review one
                if (nextIf == null)
                {
                    ifReview.AddThenAction(eachChoice);
                }
                else
                {
                    nextIf.AddElseAction(eachChoice);
                }
                nextIf = eachChoice; // finger of destiny move forward...
            }

            // Finally we need to add our "else" that says what to do if the user completed the interaction correctly (ie there was no choice to match one of the choice silde goto's above)

            if (HasScoringData)
            {
                ISubSlide ss = GetSubSlide(GetScoringDataInstance().FeedbackGuid);
                bwAction ai = null;
                if (ss != null)
                {
                    ITriggerBase tb = GetSubSlideTrigger(ss);
                    if (tb != null)
                    {
                        ai = GetActionFromTrigger(tb);
                    }
                }

                // must've been at least one interaction if we're here; so you should have an else
                if (ai != null)
                {
                    // With no choices, the interaction-level feedback goes directly into the
                    // review then branch.
                    if (nextIf != null)
                    {
                        nextIf.AddElseAction(ai);
                    }
                    else
                    {
                        ifReview.AddThenAction(ai);
                    }
                }
            }


            // add our global review mode action if we have no logic (so we get this executed and nothing else)
            if (nextIf != null)
            {
                // If the last choice has no else yet, the default next action is added so an
                // unmatched answer still navigates.
                if (nextIf.ElseActions == null || nextIf.ElseActions.Count == 0)
                {
                    nextIf.AddElseAction(GetNextAction());
                }
            }

            // if we have no then, also add next action
            if (ifReview.ThenActions == null || ifReview.ThenActions.Count == 0)
            {
                ifReview.AddThenAction(GetNextAction());
            }
        }
        

        private void AddThenAction(bwAction action, List<bwAction> oldActions, bwActIfThen ifThen)
        {
            if (action != null)
            {
                ifThen.AddThenAction(action);
            }
            else if (oldActions.Count > 0)
            {
                foreach (bwAction ba in oldActions)
                    ifThen.AddThenAction(ba);
            }
            else
            {
                ifThen.AddThenAction(GetNextAction());
            }
        }

        private bwAction GetActionFromTrigger(ITriggerBase trigger)
        {
            // create a bw action for this knid of branching (none = next slide, prev slide (for non-best practices that actually permit this), <jump to slide>
            bwAction act = GetNextAction(); // fall through if not specified to next action

            // jump to slide?
            if (trigger.Data.Action == Action.GoToAnotherSlide)
            {
                if (trigger.Data.ActionSubType == ActionSubType.NextSlide)
                {
                    act = GetNextAction();
                }
                else if (trigger.Data.ActionSubType == ActionSubType.PrevSlide)
                {
                    act = new bwActHistoryPrev();
                }
                else if (trigger.Data.ActionSubType == ActionSubType.Slide)
                {
                    ISlide gotoslide = Project.FindSlideFromGuid(trigger.Data.JumpToSlideGuid);
                    if (gotoslide != null)
                    {
                        act = new bwActGotoAndPlay(gotoslide.GetAbsoluteKey(Slide));
                    }
                }
            }
            // 4.67 - jump to quizzer results!
            else if (trigger.Data.Action == Action.JumpToQuizzerResult)
            {
                IQuizManager qm = StoryFile.CurrentProject.QuizManager;
                // Without a result slide, the quiz manager's finish setting decides between
                // closing the player and opening a URL.
                if (qm.ShowResult)
                {
                    ISlide resultSlide = qm.GetQMResultSlide();
                    if (resultSlide != null)
                    {
                        act = new bwActGotoAndPlay(resultSlide.GetAbsoluteKey(Slide));
                    }
                }
                else
                {
                    // add either to close or another url
                    if (qm.NoResultSlideFinishAction == ResultFinishAction.CloseMovie)
                    {
                        act = new bwActClosePlayer();
                    }
                    else // or URL
                    {
                        act = new bwActOpenUrl(qm.NoResultSlideFinishUrl);
                    }
                }
               
            }
            return act;
        }
        
        protected virtual void AddKeyPressSubmission(bwSlideBase slidebase, bwStageObject textEntry)
        {
            // enter/return - always by default, always first incase it's already defined after creating the custom one
            var events = new List<bwEvent>();
            // Enter comes first and is always present, whatever shortcut is configured. 13 is the
            // Enter key code.
            var evt = new bwEvtKeyPressed(13);
            events.Add(evt);

            if (ShortcutKeys != System.Windows.Forms.Keys.None)
            {
                // The upper 16 bits of a Keys value hold the modifier flags and the lower 16 the
                // key code. The mask goes through unchecked because 0xffff0000 does not fit in an
                // int without wrapping.
                int intModifiers = (int) ShortcutKeys & unchecked((int)0xffff0000); // upper 16bits are modifier keys
                // Each modifier is its own bit in the upper half: 0x00010000 is Alt, 0x00020000 is
                // Control and 0x00040000 is Shift. For Ctrl+Shift+S (0x00060053), ctrl and shift
                // come out true, alt false, and key is 0x53.
                bool alt = (intModifiers & 0x00010000) == 0x00010000; // only shift was getting added; doing this for consistency, even if no one would ever call it
                bool ctrl = (intModifiers & 0x00020000) == 0x00020000;
                bool shift = (intModifiers & 0x00040000) == 0x00040000;
                int key = (int)ShortcutKeys & 0x0000ffff;// & not | because we want to know which bits ARE set

                // Enter (13) is always registered above, so a shortcut of plain Enter would
                // otherwise bind the same key twice. A modified Enter such as Ctrl+Enter is also
                // skipped, because only the key code is compared.
                if (key != 13) // don't add a 2nd instance
                {
                    events.Add(new bwEvtKeyPressed(key, alt, ctrl, shift));
                }
            }

            bwAction interactionAction = null;
            // default if we do not define one yet!
            bwActionGroup customized = TriggerPublish.FindActionGroup(slidebase, "ActGrpOnSubmitButtonClick");
            // A non-empty custom submit action group takes precedence over the built-in
            // evaluation. An empty or missing group falls back to evaluating the interaction
            // directly.
            if (customized != null && customized.Actions != null && customized.Actions.Count > 0)
            {
                // When the keys are attached to a text entry, the path to the action group is
                // built relative to that object instead of the slide's absolute id.
                interactionAction = new bwActExeActionGroup(textEntry == null
                    ? PlayerUtils.BuildPath(slidebase.AbsoluteId, "ActGrpOnSubmitButtonClick")
                    : PlayerUtils.BuildPath(textEntry.GetRelativeId(slidebase), "ActGrpOnSubmitButtonClick"));
            }
            else
            {
                interactionAction = new bwActEvalInteraction()
                {
                    InteractionId = (textEntry != null) ? PlayerUtils.BuildPath(textEntry.GetRelativeId(slidebase), InteractionID) : InteractionID
                };
            }

            // add event for all keys
            foreach (var e in events)
            {
                // to the text entry if possible!
                if (textEntry != null)
                {
                    textEntry.AddEvent(e);   
                }
                else
                {
                    slidebase.AddEvent(e);            
                }
                // All key events share the same action instance, so Enter and the shortcut trigger
                // exactly the same submission.
                e.AddAction(interactionAction);     
            }
        }

        public virtual eInteractionType PublishInteractionType
        {
            get
            {
                switch (InteractionType)
                {
                    default:
                        return eInteractionType.Other;
                }
            }
        }
        #endregion
        #region Quizzing
        public bool IsSurvey
        {
            get
            {
                // it can be marked at a survey by the subtype, but questions like the scale question (above) aren't marked as surveys    
                InteractionSubType t = InteractionTypeDataValues.GetInteractionSubType(InteractionType);
                // Results-screen-percentage scoring counts as a survey even when the subtype says
                // otherwise.
                return t == InteractionSubType.Survey ||
                        t == InteractionSubType.Interaction ||
                        this.ScoreType == InteractionScoreType.ResultsScreenPercentage;
            }
        }

        public bool IsInteraction
        {
            get
            {
                // obsoleted by IsTracked; but keep this definition for now
                return (InteractionTypeDataValues.GetInteractionSubType(InteractionType) == InteractionSubType.Interaction);
            }
        }
        public virtual bool IsTracked
        {
            // need to track feedback interactions!...tests call it a question, but it isn't!!! 
            get { return true; }
        }
        /// <summary>
        /// An ID in data model format (d73d6aa68be84beb97e5e2c4ada0d6b9)
        /// </summary>
        public string InteractionID
        {
            get
            {
                // The key is computed once from the model's interaction guid and then cached. An
                // empty cached value is recomputed.
                if (String.IsNullOrEmpty(interactionId))
                {
                    interactionId = CommonUtils.GetUniqueKey(InteractionIdGuid);
                }
                return interactionId;
            }
        }

        private Guid InteractionIdGuid
        {
            get { return (Guid)Model.Properties.InteractionId; }
        }

        protected string ChoiceIdFromShape(IShape s)
        {
            return ChoiceIdFromId(s.UniqueKey);
        }

        public string ChoiceIdFromId(string id)
        {
            // For id "abc", this gives "choice_abc". Statement ids follow the same pattern with
            // the "statement_" prefix.
            return "choice_" + id;
        }

        protected string StatementIdFromShape(IShape s)
        {
            return StatementIdFromID(s.UniqueKey);
        }

        protected string StatementIdFromID(string id)
        {
            return "statement_" + id;
        }

        public int MaxPoints
        {
            // The maximum is the correct-answer points alone.
            get { return CorrectPoints; }
        }


        #endregion
    }
}
