/*
 * Sets Stage.AlignMode to Selected when executed. OnUpdate shows the command checked whenever that
 * mode is active and enables it based on how many shapes the formatter context holds.
 */
using Zaldaren.Design.UI.Ribbon;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands;

public sealed class AlignSelectedObjectsCommand : BaseCommand
{
    #region Construction

    internal AlignSelectedObjectsCommand()
    {
        Shortcut = Shortcut.None;
    }

    #endregion

    #region Properties

    public override string Text
    {
        get
        {
            return Properties.Resources.AlignSelectedObjectsCommandText;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return string.Empty;
        }
    }

    #endregion

    #region Methods

    protected override void OnExecute(params object?[]? values)
    {
        Stage.AlignMode = AlignMode.Selected;
    }

    protected override void OnUpdate()
    {
        Visible = true;
        // Requires two or more shapes. For example, a count of 1 gives false and disables the
        // command, although it stays visible and may still show checked.
        Enabled = FormatterContext.Shapes.Count > 1;
        Checked = Stage.AlignMode == AlignMode.Selected;
    }

    #endregion
}
