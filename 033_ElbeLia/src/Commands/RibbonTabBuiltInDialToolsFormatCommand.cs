/*
 * Ribbon tab command with quick access key "JD" whose text comes from the StarFormatStart
 * resource.
 */
using Zaldaren.Design.Commands.Ribbon;
using StorylineResources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

public sealed class RibbonTabBuiltInDialToolsFormatCommand : RibbonTabBaseCommand
{
    public override string Text => StorylineResources.StarFormatStart;

    internal RibbonTabBuiltInDialToolsFormatCommand()
    {
        QuickAccessKey = "JD";
    }
}
