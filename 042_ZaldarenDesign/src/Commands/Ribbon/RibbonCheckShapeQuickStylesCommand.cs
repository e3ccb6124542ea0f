using Zaldaren.Design.UI.Ribbon.Widgets;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Represents a command to apply a quick style to a selected shape.
/// </summary>
public sealed class RibbonCheckShapeQuickStylesCommand : RibbonShapeQuickStylesCommand
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonCheckShapeQuickStylesCommand"/> class.
    /// </summary>
    internal RibbonCheckShapeQuickStylesCommand()
    {
    }
}
