using Zaldaren.Design.UI.Ribbon.Popups;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Represents a command to change the outline color on a selected shape.
/// </summary>
public sealed class RibbonCheckShapeOutlineCommand : RibbonShapeOutlineCommand
{
    /// <summary>
    /// Outline behavior comes entirely from RibbonShapeOutlineCommand.
    /// </summary>
    public RibbonCheckShapeOutlineCommand()
    {

    }
}
