/*
 * Ribbon tab command with quick access key "JS" and text from the StarFormatStart resource.
 */
using Zaldaren.Design.Commands.Ribbon;
using StorylineResources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

public sealed class RibbonTabSvgCommand : RibbonTabBaseCommand
{
    internal RibbonTabSvgCommand()
    {
        QuickAccessKey = "JS";
    }
    public override string Text => StorylineResources.StarFormatStart;
}
