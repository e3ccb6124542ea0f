using Zaldaren.Drawing;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Represents a command to change the effect on a selected shape.
/// </summary>
public sealed class RibbonCheckShapeEffectsCommand : RibbonShapeEffectsCommand
{
    /// <summary>
    /// Behavior comes entirely from RibbonShapeEffectsCommand.
    /// </summary>
    public RibbonCheckShapeEffectsCommand()
    {

    }
}
