/*
 * Ribbon tab command whose text comes from the Simulation resource, with no quick access key set.
 */
using Zaldaren.Design.Commands.Ribbon;
using StorylineResources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

public sealed class RibbonTabSimulationCommand : RibbonTabBaseCommand
{
    internal RibbonTabSimulationCommand()
    {
    }

    public override string Text
    {
        get { return StorylineResources.Simulation; }
    }
}
