using Zaldaren.Enums;

namespace ElbeLia.Commands.TableCommands;

/// <summary>
/// Implements the <see cref="ElbeLia.Commands.TableCommands.RibbonTableTextAlignMiddleCommand" />.
/// </summary>
public sealed class RibbonTableTextAlignMiddleCommand : RibbonTableTextAlignBaseCommand
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonTableTextAlignMiddleCommand"/> class.
    /// </summary>
    public RibbonTableTextAlignMiddleCommand() : base(1,
        VerticalAlign.Middle,
        new[] { Zaldaren.Design.Properties.Resources.TextAlignMiddle, Zaldaren.Design.Properties.Resources.TextAlignCenter, Zaldaren.Design.Properties.Resources.TextAlignCenter })
    {
    }

    #endregion
}
