/*
 * Adds retry-mode navigation to a slide whose quizzes reset only incorrect questions. Build
 * registers a per-slide player flag. A handler placed first in the slide's before-slide-in event
 * sets that flag when, in retry mode, the interaction is still incomplete or has no status. A
 * handler appended to the before-jump event checks whether that interaction has since become
 * correct or incorrect. If so, it cancels the jump, clears the flag and sends the learner to the
 * next unanswered slide. In question bank scenes, these handlers are built once per associated
 * question bank slide, using that slide's retry variable and quizzes.
 */
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Player;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using System.Collections.Generic;
using System.Linq;
using static Zaldaren.Bridgewater.BridgeWaterValueHelper;
using static Zaldaren.Design.Publish.Player.PlayerUtils;

namespace ElbeLia.Slides
{
    internal sealed class RetryModeNavigationOverridesBuilder
    {
        private readonly bwSlideBase bwSlide;
        private readonly IStorylineSlideBase slideBase;
        private readonly IPlayerService playerService;

        /// <summary>
        /// Player variable recording whether the interaction was unfinished when the slide loaded
        /// in retry mode. It is keyed by the slide's UniqueKey so each slide has its own.
        /// </summary>
        private string RetryModeInteractionIncompleteOnLoadVariableName => slideBase.UniqueKey + "_RetryModeInteractionIncompleteOnLoad";

        public RetryModeNavigationOverridesBuilder(bwSlideBase bwSlide, IStorylineSlideBase slideBase, IPlayerService playerService)
        {
            this.bwSlide = bwSlide;
            this.slideBase = slideBase;
            this.playerService = playerService;
        }

        internal void Build()
        {
            // Registered with an initial value of false before the interaction check, so the
            // variable exists even on slides without an interaction.
            playerService.Content.AddVariable(RetryModeInteractionIncompleteOnLoadVariableName, eVarType.boolean, Zaldaren.Bridgewater.BridgeWaterValueHelper.GetBooleanString(false), true);

            IInteractionBaseShape interaction = slideBase.GetInteraction();

            if (interaction == null)
                return;

            if (slideBase.Scene is IQuestionBankScene)
            {
                foreach (IQuestionBankSlide qbSlide in slideBase.GetAssociatedQuestionBankSlides())
                {
                    // Method groups are passed rather than lists, so each quiz list is fetched
                    // inside BuildSlideOverrides.
                    BuildSlideOverrides(interaction, qbSlide.RetryModeVar, qbSlide.GetAssociatedQuizzes);
                }
            }
            else
            {
                BuildSlideOverrides(interaction, interaction.RetryModeVar, interaction.GetQuizzesForPublish);
            }
        }

        private void BuildSlideOverrides(IInteractionBaseShape interaction, string retryModeVar, System.Func<IList<IQuiz>> getQuizzes)
        {
            // Only quizzes set to reset incorrect questions only take part. If none of them are,
            // no handler is added to either event.
            var resetIncorrectQuestionQuizzes = getQuizzes().Where(q => q.ResetIncorrectQuestionsOnly).ToList();

            if (!resetIncorrectQuestionQuizzes.Any())
                return;

            // The handler is inserted at index 0, so the flag is set before any other
            // before-slide-in action on this slide runs.
            bwSlide.FindEvent(typeof(bwEvtBeforeSlideIn), true).InsertAction(0, BuildBeforeSlideInAction(interaction, retryModeVar, resetIncorrectQuestionQuizzes));
            bwSlide.FindEvent(typeof(bwEvtOnBeforeSlideJump), true).AddAction(BuildBeforeSlideJumpAction(interaction, retryModeVar, resetIncorrectQuestionQuizzes));
        }

        private bwActIfThen BuildBeforeSlideInAction(IInteractionBaseShape interaction, string retryModeVariableName, IList<IQuiz> quizzes)
        {
            bwActIfThen retryModeCondition = AndCondition(
                CompareVariable(retryModeVariableName, true));

            // An empty status counts as incomplete, as well as the literal "incomplete". Any other
            // status clears the flag.
            bwActIfThen interactionIncompleteCondition = OrCondition(
                CompareProperty(BuildPath(interaction.InteractionID, "Status"), "incomplete"),
                CompareProperty(BuildPath(interaction.InteractionID, "Status"), string.Empty));

            interactionIncompleteCondition.AddThenAction(AdjustVariable(RetryModeInteractionIncompleteOnLoadVariableName, true));
            interactionIncompleteCondition.AddElseAction(AdjustVariable(RetryModeInteractionIncompleteOnLoadVariableName, false));
            retryModeCondition.AddThenAction(interactionIncompleteCondition);

            return retryModeCondition;
        }

        private bwActIfThen BuildBeforeSlideJumpAction(IInteractionBaseShape interaction, string retryModeVariableName, IList<IQuiz> quizzes)
        {
            // Fires only in retry mode when the flag is set and the status is now "correct" or
            // "incorrect". Example: the slide loads with an empty status, so the flag becomes
            // true. The learner answers incorrectly, and the next jump is cancelled and
            // redirected.
            bwActIfThen interactionIncompleteOnLoadCondition = AndCondition(
                CompareVariable(RetryModeInteractionIncompleteOnLoadVariableName, true),
                new bwOr
                {
                    Statements =
                    {
                        CompareProperty(BuildPath(interaction.InteractionID, "Status"), "correct"),
                        CompareProperty(BuildPath(interaction.InteractionID, "Status"), "incorrect")
                    }
                });

            // The original jump is cancelled before the redirect is added, so only the
            // next-unanswered navigation takes effect.
            interactionIncompleteOnLoadCondition.AddThenAction(new bwActCancelEvent());
            // Clearing the flag means later jumps from this slide pass through unchanged until a
            // new load sets it again.
            interactionIncompleteOnLoadCondition.AddThenAction(AdjustVariable(RetryModeInteractionIncompleteOnLoadVariableName, false));
            interactionIncompleteOnLoadCondition.AddThenAction(interaction.GetNextUnansweredSlideAction(quizzes));

            bwActIfThen rootAction = AndCondition(
                CompareVariable(retryModeVariableName, true));

            rootAction.AddThenAction(interactionIncompleteOnLoadCondition);

            return rootAction;
        }

        /// <summary>
        /// Wraps the statements in a bwAnd inside an if-then with no branches yet. A single
        /// statement gives a plain test, as the retry mode checks use.
        /// </summary>
        private bwActIfThen AndCondition(params bwConditionStatement[] statements)
        {
            bwAnd condition = new bwAnd
            {
                Statements = statements.ToList()
            };

            return new bwActIfThen(condition);
        }

        private bwActIfThen OrCondition(params bwConditionStatement[] statements)
        {
            bwOr condition = new bwOr
            {
                Statements = statements.ToList()
            };

            return new bwActIfThen(condition);
        }

        private bwActAdjustVar AdjustVariable<T>(string variableName, T newValue)
        {
            // Assigns to _player.<variableName>, taking the value's type and string form from the
            // value helper, for example a boolean true.
            return new bwActAdjustVar(BuildPath("_player", variableName), eVarOperator.assign, newValue.GetValueType(), newValue.GetValueString());
        }

        private bwCompare CompareProperty<T>(string propertyPath, T expectedValue, eCompareOp operation = eCompareOp.eq)
        {
            // The left side is read as a property path such as <InteractionID>.Status, not as a
            // player variable.
            return new bwCompare(operation, propertyPath, eValueType.property, expectedValue.GetValueString(), expectedValue.GetValueType());
        }

        private bwCompare CompareVariable<T>(string variableName, T expectedValue, eCompareOp operation = eCompareOp.eq)
        {
            // Prefixes the name with _player, matching the path AdjustVariable writes to.
            return new bwCompare(operation, BuildPath("_player", variableName), eValueType.var, expectedValue.GetValueString(), expectedValue.GetValueType());
        }
    }
}
