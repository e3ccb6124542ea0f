namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Represents the radio shape styles chunk command.
/// </summary>
public sealed class RibbonChunkRadioShapeStylesCommand : RibbonChunkShapeStylesCommandBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonChunkRadioShapeStylesCommand"/> class.
    /// </summary>
    internal RibbonChunkRadioShapeStylesCommand()
    {
    }
}
