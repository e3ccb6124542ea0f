using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Represents a command to change the fill color on a selected shape.
/// </summary>
public sealed class RibbonCheckShapeFillCommand : RibbonShapeFillCommand
{
    /// <summary>
    /// Fill behavior comes entirely from RibbonShapeFillCommand.
    /// </summary>
    public RibbonCheckShapeFillCommand()
    {

    }
}
