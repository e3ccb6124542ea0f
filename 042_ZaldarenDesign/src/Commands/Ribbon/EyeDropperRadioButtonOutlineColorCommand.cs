/*
 * Applies an eyedropper-picked color to radio button outlines. Setting Color triggers
 * OnColorChanged, which updates the formatter's radio outline properties inside one undo grouping.
 */
using System;
using Zaldaren.Design.UI.Ribbon;
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class EyeDropperRadioButtonOutlineColorCommand : EyeDropperCommand
{
    #region constructor

    internal EyeDropperRadioButtonOutlineColorCommand() { }

    #endregion

    #region public properties

    public override string ToolTipTitle => Properties.Resources.EyeDropperRadioButtonOutlineToolTip;

    #endregion

    #region protected methods

    /// <summary>
    /// The base call comes first, so ColorChanged subscribers see the new color before the
    /// formatter is modified. This runs on every assignment.
    /// </summary>
    protected override void OnColorChanged(EventArgs e)
    {
        base.OnColorChanged(e);

        using (UndoManager.BeginUndoGrouping(Properties.Resources.EyeDropperRadioButtonOutlineTransactionName))
        {
            // RadioButtonLastLineColor and RadioLineColor both receive Color, in that order.
            FormatterContext.RadioButtonLastLineColor = this.Color;
            FormatterContext.RadioLineColor = this.Color;
        }
    }

    #endregion
}
