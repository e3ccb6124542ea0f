/*
 * Specializes the question importer for multiple choice: feedback by choice is the default, and
 * the interaction shape created on the slide is a MultipleChoiceInteraction.
 */
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Ai.Import;

internal sealed class AiMultipleChoiceQuestionImporter(AiImportContext context, ISlide? editedSlide) : AiQuestionImporter(context, editedSlide)
{
    /// <summary>
    /// Multiple choice uses feedback by choice as its default.
    /// </summary>
    protected override InteractionFeedbackType DefaultFeedbackType
    {
        get { return InteractionFeedbackType.ByChoice; }
    }

    protected override IInteractionBaseShape CreateInteraction(ISlide slide)
    {
        return ShapeFactory.Create<MultipleChoiceInteraction>(slide);
    }
}
