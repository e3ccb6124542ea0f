/*
 * Menu form of the results command with its own text and image; it is also hidden when View equals
 * 21.
 */
using ElbeLia.Properties;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Slides
{
    internal sealed class RibbonInsertResultsFromContentLibraryTemplateMenuCommand : RibbonInsertResultsFromContentLibraryTemplateCommand
    {
        public override string Text => Resources.ResultsEllipsis;

        private RibbonInsertResultsFromContentLibraryTemplateMenuCommand() => Image = SR.GetSharedImage(SharedImages.RESULTS_CONTENT_16x16);

        protected override void OnUpdate()
        {
            base.OnUpdate();
            Visible &= View != 21;
        }
    }
}
