/*
 * Applies a color picked with the eyedropper to line color. Setting Color calls OnColorChanged,
 * which writes the value into the formatter.
 */
using System;
using Zaldaren.Design.UI.Ribbon;
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class EyeDropperLineColorCommand : EyeDropperCommand
{
    #region constructor

    internal EyeDropperLineColorCommand() { }

    #endregion

    #region public properties

    public override string ToolTipTitle => Properties.Resources.EyeDropperLineToolTip;

    #endregion

    #region protected methods

    /// <summary>
    /// Runs for any Color assignment; the base raises ColorChanged before the formatter is touched.
    /// </summary>
    protected override void OnColorChanged(EventArgs e)
    {
        base.OnColorChanged(e);

        using (UndoManager.BeginUndoGrouping(Properties.Resources.EyeDropperLineTransactionName))
        {
            // LastLineColor and LineColor receive the same color within one undo grouping.
            FormatterContext.LastLineColor = this.Color;
            FormatterContext.LineColor = this.Color;
        }
    }

    #endregion
}
