using Zaldaren.Enums;

namespace ElbeLia.Commands.TableCommands;

/// <summary>
/// Implements the <see cref="ElbeLia.Commands.TableCommands.RibbonTableTextAlignTopCommand" />.
/// </summary>
public sealed class RibbonTableTextAlignTopCommand : RibbonTableTextAlignBaseCommand
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonTableTextAlignTopCommand"/> class.
    /// </summary>
    public RibbonTableTextAlignTopCommand() : base(0,
        VerticalAlign.Top,
        new[] { Zaldaren.Design.Properties.Resources.TextAlignTop, Zaldaren.Design.Properties.Resources.TextAlignRight, Zaldaren.Design.Properties.Resources.TextAlignLeft })
    {
    }

    #endregion
}
