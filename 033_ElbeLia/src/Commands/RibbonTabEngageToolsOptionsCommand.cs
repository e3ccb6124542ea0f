/*
 * Ribbon tab command with quick access key "EW", text from the StarOptionsStar resource and
 * tooltip title from the EngageInteraction resource.
 */
using Zaldaren.Design.Commands.Ribbon;
using StorylineResources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

public sealed class RibbonTabEngageToolsOptionsCommand : RibbonTabBaseCommand
{
    internal RibbonTabEngageToolsOptionsCommand()
    {
        QuickAccessKey = "EW";
    }

    public override string Text => StorylineResources.StarOptionsStar;

    public override string ToolTipTitle => StorylineResources.EngageInteraction;
}
