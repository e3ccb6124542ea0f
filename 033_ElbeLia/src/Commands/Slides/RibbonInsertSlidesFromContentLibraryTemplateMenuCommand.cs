/*
 * Menu form of the content slides command with its own text and a 16x9 image.
 */
using ElbeLia.Properties;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Slides
{
    internal sealed class RibbonInsertSlidesFromContentLibraryTemplateMenuCommand : RibbonInsertSlidesFromContentLibraryTemplateCommand
    {
        public override string Text => Resources.ContentLibraryEllipsis;

        private RibbonInsertSlidesFromContentLibraryTemplateMenuCommand() => Image = Image = SR.GetSharedImage(SharedImages.CONTENT_16x9);
    }
}
