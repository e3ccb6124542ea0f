/*
 * Ribbon tab command with quick access key "JS" and text from the StarFormatStart resource.
 */
using Zaldaren.Design.Commands.Ribbon;
using StorylineResources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

public sealed class RibbonTabSliderToolsFormatCommand : RibbonTabBaseCommand
{
    internal RibbonTabSliderToolsFormatCommand()
    {
        QuickAccessKey = "JS";
    }

    public override string Text => StorylineResources.StarFormatStart;
}
