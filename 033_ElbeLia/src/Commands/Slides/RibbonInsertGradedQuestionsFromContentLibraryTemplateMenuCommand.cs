/*
 * Menu form of the graded questions command, with its own text and image; it is also hidden when
 * View equals 21.
 */
using ElbeLia.Properties;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Slides
{
    internal sealed class RibbonInsertGradedQuestionsFromContentLibraryTemplateMenuCommand : RibbonInsertGradedQuestionsFromContentLibraryTemplateCommand
    {
        public override string Text => Resources.GradedQuestionEllipses;

        private RibbonInsertGradedQuestionsFromContentLibraryTemplateMenuCommand() => Image = SR.GetSharedImage(SharedImages.GRADED_CONTENT_16x16);

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Only Visible is narrowed, so Enabled keeps whatever the base set.
            Visible &= View != 21;
        }
    }
}
