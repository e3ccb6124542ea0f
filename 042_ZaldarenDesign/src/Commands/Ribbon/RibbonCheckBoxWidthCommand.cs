using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Represents a command to change the width of a selected shape.
/// </summary>
public sealed class RibbonCheckBoxWidthCommand : RibbonShapeWidthCommand
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonCheckBoxWidthCommand"/> class.
    /// </summary>
    internal RibbonCheckBoxWidthCommand()
    {
    }
    /// <summary>
    /// Gets the tool tip title.
    /// </summary>
    /// <value>The tool tip title.</value>
    public override string ToolTipTitle => Resources.CheckBoxWidthToolTip;
}
