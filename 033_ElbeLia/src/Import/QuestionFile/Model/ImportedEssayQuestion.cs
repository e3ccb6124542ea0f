/*
 * Reuses every short-answer import rule and differs only in the type name it reports and in
 * placing an essay interaction shape on the slide.
 */
namespace ElbeLia.Import.QuestionFile.Model
{
    using Zaldaren.Design;
    using ElbeLia.Properties;
    using ElbeLia.Shapes;
    using ElbeLia.Shapes.Interactions;
    using ElbeLia.Slides;

    internal sealed class ImportedEssayQuestion : ImportedShortAnswerQuestion
    {
        protected override IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide)
        {
            return ShapeFactory.Create<EssayInteraction>(slide);
        }

        public override string QuestionType => Resources.Essay;
    }
}
