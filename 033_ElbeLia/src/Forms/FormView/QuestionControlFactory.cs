/*
 * Builds the question editor for an interaction by testing the interaction against a fixed
 * sequence of shape interfaces. It returns a new control for the first match, or null when none
 * matches.
 */
namespace ElbeLia.Forms.FormView
{
    using Zaldaren.Design.Questions;
    using Zaldaren.Design.Shapes;
    using ElbeLia.Forms.FormView.QuestionControls;
    using ElbeLia.Shapes;
    using ElbeLia.Shapes.Interactions;

    internal sealed class QuestionControlFactory : IQuestionControlFactory
    {
        /// <summary>
        /// The interface entry point narrows to shapes with an as cast; an interaction that is not
        /// an IInteractionBaseShape becomes null, fails every test and so yields null.
        /// </summary>
        IQuestionControl IQuestionControlFactory.CreateQuestionControl(IInteraction interaction)
        {
            return this.CreateQuestionControl(interaction as IInteractionBaseShape);
        }

        /// <summary>
        /// Order decides the result for a shape implementing several of these interfaces, because
        /// the first matching check wins; a shape that is both multiple response and multiple
        /// choice would get the multiple response editor.
        /// </summary>
        public IQuestionControl CreateQuestionControl(IInteractionBaseShape interaction)
        {
            if (interaction is ITrueFalseInteractionShape)
            {
                return new TrueFalseQuestionControl(interaction);
            }

            if (interaction is IMultipleResponseInteractionShape)
            {
                return new MultipleResponseQuestionControl(interaction);
            }

            if (interaction is IMultipleChoiceInteractionShape)
            {
                return new MultipleChoiceQuestionControl(interaction);
            }

            if (interaction is INumericInteractionShape)
            {
                return new NumericQuestionControl(interaction);
            }

            if (interaction is ITextEntryInteractionShape)
            {
                return new FillInBlankQuestionControl(interaction);
            }

            if (interaction is IWordBankInteractionShape)
            {
                return new WordBankQuestionControl(interaction);
            }

            if (interaction is IMatchingDragDropInteractionShape)
            {
                return new MatchingDragDropQuestionControl(interaction);
            }

            if (interaction is IMatchingDropDownInteractionShape)
            {
                return new MatchingDropDownQuestionControl(interaction);
            }

            if (interaction is ISequenceDragDropInteractionShape)
            {
                return new SequenceDragDropQuestionControl(interaction);
            }

            if (interaction is ISequenceDropDownInteractionShape)
            {
                return new SequenceDropDownQuestionControl(interaction);
            }

            if (interaction is ILikertInteractionShape)
            {
                return new LikertQuestionControl(interaction);
            }

            // Runs before the free-form drag-and-drop, pick-many, pick-one and text-entry checks,
            // so such a shape that is also a hotspot gets the hotspot editor.
            if (interaction is IFreeFormHotspotInteractionShape)
            {
                return new HotspotQuestionControl(interaction);
            }

            if (interaction is IDragDropInteractionShape)
            {
                return new FreeFormDragDropQuestionControl(interaction);
            }

            if (interaction is IFreeFormPickManyInteractionShape)
            {
                return new FreeFormPickManyQuestionControl(interaction);
            }

            if (interaction is IFreeFormPickOneInteractionShape)
            {
                return new FreeFormPickOneQuestionControl(interaction);
            }

            if (interaction is IFreeFormTextEntryInteractionShape)
            {
                return new FreeFormTextEntryQuestionControl(interaction);
            }

            if (interaction is IShortcutKeysInteractionShape)
            {
                return new ShortcutKeyQuestionControl(interaction);
            }

            // FormView.LoadData handles a null result by showing no editor.
            return null;
        }
    }
}
