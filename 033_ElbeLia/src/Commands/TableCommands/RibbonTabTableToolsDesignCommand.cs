using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Properties;

namespace ElbeLia.Commands.TableCommands;

/// <summary>
/// Implements the <see cref="ElbeLia.Commands.TableCommands.RibbonTabTableToolsDesignCommand" />.
/// </summary>
public sealed class RibbonTabTableToolsDesignCommand : RibbonTabBaseCommand
{
    #region Properties

    /// <inheritdoc />
    public override string Text => Properties.Resources.RibbonTabTableToolsDesign;

    #endregion
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonTabTableToolsDesignCommand"/> class.
    /// </summary>
    internal RibbonTabTableToolsDesignCommand()
    {
    }

    #endregion
}
