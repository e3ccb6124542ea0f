/*
 * Applies an eyedropper-picked color to radio buttons. Each Color assignment reaches
 * OnColorChanged, which pushes the value into the formatter within one undo grouping.
 */
using System;
using Zaldaren.Design.UI.Ribbon;
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class EyeDropperRadioButtonColorCommand : EyeDropperCommand
{
    #region constructor

    internal EyeDropperRadioButtonColorCommand() { }

    #endregion

    #region public properties

    public override string ToolTipTitle => Properties.Resources.EyeDropperRadioButtonColorToolTip;

    #endregion

    #region protected methods

    /// <summary>
    /// The base call raises ColorChanged before any formatter change. This runs on every Color
    /// assignment, not only after a screen pick.
    /// </summary>
    protected override void OnColorChanged(EventArgs e)
    {
        base.OnColorChanged(e);

        using (UndoManager.BeginUndoGrouping(Properties.Resources.EyeDropperRadioButtonColorTransactionName))
        {
            // LastRadioButtonColor and RadioButtonColor both take Color, in that order.
            FormatterContext.LastRadioButtonColor = this.Color;
            FormatterContext.RadioButtonColor = this.Color;
        }
    }

    #endregion
}
