using Zaldaren.Enums;
using ElbeLia.Shared;

namespace ElbeLia.Commands.TableCommands;

/// <summary>
/// Implements the <see cref="ElbeLia.Commands.TableCommands.RibbonTableFormatInsertRightCommand" />.
/// </summary>
public class RibbonTableFormatInsertRightCommand : RibbonTableFormatCommandBase
{
    #region Properties

    /// <inheritdoc />
    public override string Text => Properties.Resources.InsertNewlineRight;

    /// <inheritdoc />
    public override string ToolTipTitle => Properties.Resources.InsertRight;

    #endregion
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonTableFormatInsertRightCommand"/> class.
    /// </summary>
    public RibbonTableFormatInsertRightCommand()
    {
        Image = SR.GetSharedImage(SharedImages.RightTableCell);
    }

    #endregion
    #region Methods

    /// <inheritdoc />
    protected override void OnCommandExecute(params object[] values)
    {
        // Passes false to InsertColumn; this command is the insert-right button, so the flag picks
        // the side of the new column relative to the selection.
        TableCommandContext.TableShape.InsertColumn(false);
    }

    #endregion
}
