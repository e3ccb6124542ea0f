/*
 * Ribbon tab command with quick access key "JD" and text from the StarDesignStar resource.
 */
using Zaldaren.Design.Commands.Ribbon;
using StorylineResources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

public sealed class RibbonTabSliderToolsDesignCommand : RibbonTabBaseCommand
{
    internal RibbonTabSliderToolsDesignCommand()
    {
        QuickAccessKey = "JD";
    }

    public override string Text => StorylineResources.StarDesignStar;
}
