using Zaldaren.Enums;

namespace ElbeLia.Commands.TableCommands;

/// <summary>
/// Implements the <see cref="ElbeLia.Commands.TableCommands.RibbonTableTextAlignBottomCommand" />.
/// </summary>
public sealed class RibbonTableTextAlignBottomCommand : RibbonTableTextAlignBaseCommand
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonTableTextAlignBottomCommand"/> class.
    /// </summary>
    public RibbonTableTextAlignBottomCommand() : base(2,
        VerticalAlign.Bottom,
        new[] { Zaldaren.Design.Properties.Resources.TextAlignBottom, Zaldaren.Design.Properties.Resources.TextAlignLeft, Zaldaren.Design.Properties.Resources.TextAlignRight })
    {
    }

    #endregion
}
