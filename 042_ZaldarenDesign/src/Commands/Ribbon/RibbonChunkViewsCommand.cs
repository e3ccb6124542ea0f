using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Represents the views chunk command.
/// </summary>
public sealed class RibbonChunkViewsCommand : RibbonChunkCommand
{
    /// <summary>
    /// Gets the text associated with this command.
    /// </summary>
    /// <value>The text.</value>
    public override string Text => Resources.Views;

    /// <summary>
    /// Label-only group; all behavior comes from RibbonChunkCommand.
    /// </summary>
    public RibbonChunkViewsCommand()
    {

    }
}
