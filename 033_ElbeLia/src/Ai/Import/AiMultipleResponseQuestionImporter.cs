using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Ai.Import;

internal sealed class AiMultipleResponseQuestionImporter(AiImportContext context, ISlide? editedSlide) : AiQuestionImporter(context, editedSlide)
{
    /// <summary>
    /// Multiple response uses the Incorrect feedback type as its default, unlike multiple choice.
    /// </summary>
    protected override InteractionFeedbackType DefaultFeedbackType
    {
        get { return InteractionFeedbackType.Incorrect; }
    }

    protected override IInteractionBaseShape CreateInteraction(ISlide slide)
    {
        return ShapeFactory.Create<MultipleResponseInteraction>(slide);
    }
}
