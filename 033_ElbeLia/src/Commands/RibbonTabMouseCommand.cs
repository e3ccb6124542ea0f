/*
 * Ribbon tab command whose text comes from the Mouse resource; it sets no quick access key.
 */
using Zaldaren.Design.Commands.Ribbon;
using StorylineResources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

public sealed class RibbonTabMouseCommand : RibbonTabBaseCommand
{
    internal RibbonTabMouseCommand()
    {
    }

    public override string Text
    {
        get { return StorylineResources.Mouse; }
    }
}
