/*
 * Ribbon tab command with quick access key "JM" and text from the StarFormatStart resource.
 */
using Zaldaren.Design.Commands.Ribbon;
using StorylineResources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

public sealed class RibbonTabMarkerToolsFormatCommand : RibbonTabBaseCommand
{
    internal RibbonTabMarkerToolsFormatCommand()
    {
        QuickAccessKey = "JM";
    }

    public override string Text => StorylineResources.StarFormatStart;
}
