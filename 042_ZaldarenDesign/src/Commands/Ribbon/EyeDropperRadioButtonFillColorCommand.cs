/*
 * Applies an eyedropper-picked color to radio button fills. The inherited Color setter calls
 * OnColorChanged, which writes the formatter's radio fill properties within one undo grouping.
 */
using System;
using Zaldaren.Design.UI.Ribbon;
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class EyeDropperRadioButtonFillColorCommand : EyeDropperCommand
{
    #region constructor

    internal EyeDropperRadioButtonFillColorCommand() { }

    #endregion

    #region public properties

    public override string ToolTipTitle => Properties.Resources.EyeDropperRadioButtonFillToolTip;

    #endregion

    #region protected methods

    /// <summary>
    /// ColorChanged is raised through the base first. Any Color assignment lands here, including
    /// ones made by code.
    /// </summary>
    protected override void OnColorChanged(EventArgs e)
    {
        base.OnColorChanged(e);

        using (UndoManager.BeginUndoGrouping(Properties.Resources.EyeDropperRadioButtonFillTransactionName))
        {
            // RadioButtonLastFillColor is set before RadioFillColor, both to the same color.
            FormatterContext.RadioButtonLastFillColor = this.Color;
            FormatterContext.RadioFillColor = this.Color;
        }
    }

    #endregion
}
