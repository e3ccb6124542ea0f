/*
 * Ribbon tab command with quick access key MT, labelled by the StarFormatStart resource.
 */
using Zaldaren.Design.Commands.Ribbon;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

public sealed class RibbinTabMouseToolsFormat : RibbonTabBaseCommand
{
    internal RibbinTabMouseToolsFormat()
    {
        QuickAccessKey = "MT";
    }

    public override string Text => Resources.StarFormatStart;
}
