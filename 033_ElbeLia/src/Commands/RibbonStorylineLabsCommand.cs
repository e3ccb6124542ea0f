/*
 * Labs ribbon command variant with quick access key "B" and the shared StorylineLabs image.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Shared;

namespace ElbeLia.Commands;

public sealed class RibbonStorylineLabsCommand : RibbonStorylineLabsBaseCommand
{
    private RibbonStorylineLabsCommand()
    {
        QuickAccessKey = "B";
        Image = SR.GetSharedImage(SharedImages.StorylineLabs);
    }
}
