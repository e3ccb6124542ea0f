using Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands.TableCommands;

/// <summary>
/// Implements the <see cref="ElbeLia.Commands.TableCommands.RibbonTabTableToolsFormatCommand" />.
/// </summary>
public sealed class RibbonTabTableToolsFormatCommand : RibbonTabBaseCommand
{
    #region Properties

    /// <inheritdoc />
    public override string Text => Properties.Resources.RibbonTabTableToolsFormat;

    #endregion
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonTabTableToolsFormatCommand"/> class.
    /// </summary>
    internal RibbonTabTableToolsFormatCommand()
    {
    }

    #endregion
}
