/*
 * Gates a published slide's next, previous and swipe events behind navigation restriction logic.
 * For each of the four events present on the slide, its existing actions are moved into a new
 * action group named after the slide, and the event is left with a single action from the shared
 * player navigation helpers that runs that group. For next-slide and swipe-left, when review or
 * retry mode variables apply, that action is wrapped in a chain. The chain checks review mode
 * first, then retry mode, and otherwise uses the default next action. Actions added to an event
 * after Build runs are not moved into the group.
 */
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Player;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using System;
using System.Collections.Generic;
using System.Linq;
using static Zaldaren.Design.Publish.Player.PlayerNavigationHandlers;
using static Zaldaren.Design.Publish.Player.PlayerUtils;

namespace ElbeLia.Slides
{
    internal sealed class NavigationRestrictionActionBuilder
    {
        /// <summary>
        /// Each prefix is joined with the slide's UniqueKey below, so every slide gets its own
        /// group name per event.
        /// </summary>
        internal const string NextSlideNavigationRestrictionBaseActionGroupName = "NavigationRestrictionNextSlide_";
        private const string NextSlideGestureNavigationRestrictionBaseActionGroupName = "NavigationRestrictionNextSlideGesture_";
        private const string PreviousSlideNavigationRestrictionBaseActionGroupName = "NavigationRestrictionPreviousSlide_";
        private const string PreviousSlideGestureNavigationRestrictionBaseActionGroupName = "NavigationRestrictionPreviousSlideGesture_";

        private readonly bwSlideBase bwSlide;
        private readonly IStorylineSlideBase slideBase;
        private readonly IPlayerData playerData;
        private readonly bwContent bwContent;
        private readonly IPlayerService playerService;

        private string NextSlideNavigationRestrictionActionGroupName => NextSlideNavigationRestrictionBaseActionGroupName + slideBase.UniqueKey;
        private string NextSlideGestureNavigationRestrictionActionGroupName => NextSlideGestureNavigationRestrictionBaseActionGroupName + slideBase.UniqueKey;
        private string PreviousSlideNavigationRestrictionActionGroupName => PreviousSlideNavigationRestrictionBaseActionGroupName + slideBase.UniqueKey;
        private string PreviousSlideGestureNavigationRestrictionActionGroupName => PreviousSlideGestureNavigationRestrictionBaseActionGroupName + slideBase.UniqueKey;

        public NavigationRestrictionActionBuilder(
            bwSlideBase bwSlide,
            IStorylineSlideBase slideBase,
            IPlayerData playerData,
            IPlayerService playerService)
        {
            // The slide's content object is taken from the player service once, here, and reused
            // when the next actions are built.
            this.bwSlide = bwSlide;
            this.slideBase = slideBase;
            this.playerData = playerData;
            this.playerService = playerService;
            this.bwContent = playerService.Content;
        }

        internal void Build()
        {
            // Buttons pass disableUiOnly as true and gestures pass false. The flag is only
            // forwarded to CreateNextAction and CreatePreviousAction.
            CreateNextSlideOverrideHandler<bwEvtNextSlide>(NextSlideNavigationRestrictionActionGroupName, true);
            CreateNextSlideOverrideHandler<bwEvtSwipeLeft>(NextSlideGestureNavigationRestrictionActionGroupName, false);
            CreatePreviousSlideOverrideHandler<bwEvtPrevSlide>(PreviousSlideNavigationRestrictionActionGroupName, true);
            CreatePreviousSlideOverrideHandler<bwEvtSwipeRight>(PreviousSlideGestureNavigationRestrictionActionGroupName, false);
        }

        private void CreatePreviousSlideOverrideHandler<T>(string actionGroupName, bool disableUiOnly) where T : bwEvent
        {
            // Events the slide does not define are skipped, and no action group is created for
            // them.
            T nextBtnEvent = bwSlide.FindEvent<T>();

            if (nextBtnEvent == null)
                return;

            // From here the event's own actions live only in the group, so the event does nothing
            // unless the action added below runs the group.
            bwActionGroup restrictedAction = MoveEventActionsToNewActionGroup(nextBtnEvent, actionGroupName);

            bwSlide.AddActionGroup(restrictedAction);
            // If the helper returns null, nothing is added back. The event then has no actions,
            // and its former actions remain only in the group.
            bwAction variablePreviousActionHandler = CreatePreviousAction(playerData, bwSlide, new bwActExeActionGroup(restrictedAction.Name), disableUiOnly);

            if (variablePreviousActionHandler != null)
                nextBtnEvent.AddAction(variablePreviousActionHandler);
        }

        private void CreateNextSlideOverrideHandler<T>(string restrictedActionGroupName, bool disableUiOnly) where T : bwEvent
        {
            T nextBtnEvent = bwSlide.FindEvent<T>();

            if (nextBtnEvent == null)
                return;

            bwActionGroup restrictedAction = MoveEventActionsToNewActionGroup(nextBtnEvent, restrictedActionGroupName);

            bwSlide.AddActionGroup(restrictedAction);
            bwActExeActionGroup bwActExecuteNextSlideHandler = new bwActExeActionGroup(restrictedAction.Name);

            IInteractionBaseShape interaction = slideBase.GetInteraction();
            // A non-null result means the review and retry chain is built instead of the plain
            // default action.
            IReviewRetryModeVars reviewRetryModeVars = GetReviewRetryModeVarsForNextButton(interaction);
            // The review variable is read from the interaction itself, or left empty when the
            // interaction does not implement IReviewRetryModeVars. This can differ from
            // reviewRetryModeVars, which in a question bank scene is the owning question bank
            // slide.
            string reviewModeVariableName = (interaction as IReviewRetryModeVars)?.ReviewModeVar ?? string.Empty;
            bwAction defaultNextAction = CreateNextAction(playerData, bwActExecuteNextSlideHandler, bwSlide, bwContent, disableUiOnly, reviewModeVariableName);

            if (reviewRetryModeVars == null)
            {
                nextBtnEvent.AddAction(defaultNextAction);
            }
            else
            {
                bwAction buildReviewNextActions;

                // Question bank scenes need an interaction to build per-quiz branches. A question
                // bank scene without one falls through to the slide-based branch, which then runs
                // the restricted group directly.
                if (interaction != null && slideBase.Scene is IQuestionBankScene)
                {
                    // Review mode passes ReviewModeStatusFilter for both filter arguments. Retry
                    // mode passes separate status and flash filters.
                    buildReviewNextActions = BuildReviewRetryModeNextActions(defaultNextAction,
                        () => BuildQuestionBankNextAction(interaction, qb => qb.ReviewModeVar, q => q.ReviewModeStatusFilter, q => q.ReviewModeStatusFilter),
                        () => BuildQuestionBankNextAction(interaction, qb => qb.RetryModeVar, q => q.RetryModeStatusFilter, q => q.RetryModeFlashStatusFilter));
                }
                else
                {
                    buildReviewNextActions = BuildReviewRetryModeNextActions(defaultNextAction,
                        () => BuildSlideNextAction(interaction, i => i.GetNextViewedSlideAction(), bwActExecuteNextSlideHandler, reviewRetryModeVars.ReviewModeVar),
                        () => BuildSlideNextAction(interaction, i => i.GetNextUnansweredSlideAction(), bwActExecuteNextSlideHandler, reviewRetryModeVars.RetryModeVar));
                }

                nextBtnEvent.AddAction(buildReviewNextActions);
            }
        }

        /// <summary>
        /// Produces: if review mode then review navigation, else if retry mode then retry
        /// navigation, else the default next action. Review is tested first, so it wins when both
        /// variables are true.
        /// </summary>
        private bwActIfThen BuildReviewRetryModeNextActions(bwAction defaultNextAction, Func<bwActIfThen> buildReviewModeCondition, Func<bwActIfThen> buildRetryModeCondition)
        {
            bwActIfThen reviewModeCondition = buildReviewModeCondition();
            bwActIfThen retryModeCondition = buildRetryModeCondition();
            retryModeCondition.AddElseAction(defaultNextAction);
            reviewModeCondition.AddElseAction(retryModeCondition);

            return reviewModeCondition;
        }

        private bwActIfThen BuildSlideNextAction(IInteractionBaseShape interaction, Func<IInteractionBaseShape, bwAction> getNextViewedSlideAction, bwAction bwActExecuteNextSlideHandler, string modeVariableName, bwAction elseAction = null)
        {
            bwActionList thenActions = new bwActionList();

            // With no interaction, the then-branch just runs the restricted action group, which
            // holds the event's original actions.
            thenActions.Add(interaction != null
                ? getNextViewedSlideAction(interaction)
                : bwActExecuteNextSlideHandler);

            // Compares _player.<modeVariableName> with the player's string form of true. A false
            // or unset variable takes the else branch.
            bwActIfThen condition = new bwActIfThen(new bwCompare(eCompareOp.eq, BuildPath("_player", modeVariableName), eValueType.var, BridgeWaterValueHelper.GetBooleanString(true), eValueType.str))
            {
                ThenActions = thenActions,
            };

            if (elseAction != null)
                condition.AddElseAction(elseAction);

            return condition;
        }

        private bwActIfThen BuildQuestionBankNextAction(IInteractionBaseShape interaction, Func<IQuestionBankSlide, string> getModeVariableName, Func<IQuiz, string> getReviewRetryModeStatusFilter, Func<IQuiz, string> getReviewRetryModeFlashStatusFilter)
        {
            // Builds one "mode variable is true" test per associated question bank slide and links
            // them through their else branches. The first question bank whose variable is true is
            // the one that decides navigation.
            IList<IQuestionBankSlide> associatedQbSlides = slideBase.GetAssociatedQuestionBankSlides();
            bwActIfThen rootAction = null;
            bwActIfThen previousStatement = null;

            foreach (var qbSlide in associatedQbSlides)
            {
                bwActIfThen qbStatement = new bwActIfThen(new bwCompare(eCompareOp.eq, BuildPath("_player", getModeVariableName(qbSlide)), eValueType.var, BridgeWaterValueHelper.GetBooleanString(true), eValueType.str));

                foreach (var associatedQuiz in qbSlide.GetAssociatedQuizzes())
                {
                    bwAction result;
                    // The quiz's result slide is looked up by GUID in the question bank slide's
                    // project. If it is not found, the quiz contributes only the interaction's
                    // plain next action.
                    Zaldaren.Design.ISlide resultSlide = qbSlide.Project.GetSlide(associatedQuiz.ResultSlideGuid);
                    bwAction nextAction = interaction.GetNextAction();

                    if (resultSlide != null)
                    {
                        // Only when the interaction's current-quiz variable holds this quiz's key
                        // does navigation go to the next viewed slide for that quiz, bounded by
                        // its result slide and filtered by the mode's status filters. Otherwise
                        // the plain next action runs.
                        bwActIfThen quizStatement = new bwActIfThen(new bwCompare(eCompareOp.eq, BuildPath("_player", interaction.CurrentQuizVar), eValueType.var, associatedQuiz.UniqueKey, eValueType.str));
                        quizStatement.AddThenAction(new bwActNextViewedSlide(BuildPath("_player", associatedQuiz.UniqueKey), BuildPath("_player", resultSlide.Scene.UniqueKey, resultSlide.UniqueKey), getReviewRetryModeStatusFilter(associatedQuiz), getReviewRetryModeFlashStatusFilter(associatedQuiz), eValueType.str, eValueType.str));
                        quizStatement.AddElseAction(nextAction);
                        result = quizStatement;
                    }
                    else
                    {
                        result = nextAction;
                    }

                    // All quizzes of one question bank become then-actions of the same statement,
                    // in the order GetAssociatedQuizzes returns them.
                    qbStatement.AddThenAction(result);
                }

                if (rootAction == null)
                {
                    rootAction = qbStatement;
                }
                else
                {
                    // Each later question bank becomes the else branch of the one before it. For
                    // banks A, B and C this gives: if A then …, else if B then …, else if C then
                    // ….
                    previousStatement.AddElseAction(qbStatement);
                }

                previousStatement = qbStatement;
            }

            return rootAction;
        }

        private static bwActionGroup MoveEventActionsToNewActionGroup(bwEvent bwEvent, string actionGroupName)
        {
            // When the event has no action list, an empty group is returned and the event is left
            // as it was.
            bwActionGroup reviewRetryNextActions = new bwActionGroup(actionGroupName);

            if (bwEvent.Actions != null)
            {
                // Move the actions from the event to the new action group
                foreach (bwAction action in bwEvent.Actions.Actions)
                    reviewRetryNextActions.AddAction(action);

                // Remove all existing actions from the original event
                bwEvent.Actions.Actions.Clear();
            }

            return reviewRetryNextActions;
        }

        private IReviewRetryModeVars GetReviewRetryModeVarsForNextButton(IInteractionBaseShape interaction)
        {
            // A question bank scene's slide takes its review and retry variables from the question
            // bank slide that draws it, not from its interaction.
            if (slideBase.Scene is IQuestionBankScene)
            {
                // Under the HTML publish type, question bank slides get no review or retry
                // override.
                if ((playerService.PublishType & PlayerWriterType.HTML) != 0)
                {
                    return null;
                }

                // Searches every scene's slide-draw slides and returns the first question bank
                // slide whose scene contains this slide. When none does, the method ends by
                // returning null.
                foreach (var scene in slideBase.Project.Scenes)
                {
                    foreach (IQuestionBankSlide qb in scene.FindSlideDrawSlides().OfType<IQuestionBankSlide>())
                    {
                        if (qb.GetQuestionBankScene()?.Slides.Contains(slideBase) == true)
                        {
                            return qb;
                        }
                    }
                }
            }
            else if (interaction != null && !(interaction is ElbeLia.Shapes.Interactions.IResultsInteraction))
            {
                return interaction;
            }

            return null;
        }
    }
}
