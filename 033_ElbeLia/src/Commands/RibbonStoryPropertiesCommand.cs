/*
 * A sealed player-properties ribbon command with a public constructor and nothing else added.
 */
namespace ElbeLia.Commands;

public sealed class RibbonStoryPropertiesCommand : RibbonPlayerPropertiesCommand
{
    public RibbonStoryPropertiesCommand()
    {
    }
}
