namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Represents the check shape styles chunk command.
/// </summary>
public sealed class RibbonChunkCheckShapeStylesCommand : RibbonChunkShapeStylesCommandBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonChunkCheckShapeStylesCommand"/> class.
    /// </summary>
    internal RibbonChunkCheckShapeStylesCommand()
    {
    }
}
