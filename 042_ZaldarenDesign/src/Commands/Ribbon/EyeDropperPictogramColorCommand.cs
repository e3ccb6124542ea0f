/*
 * Applies an eyedropper-picked color to pictograms. The inherited Color setter triggers
 * OnColorChanged, which updates the formatter's pictogram properties.
 */
using System;
using Zaldaren.Design.UI.Ribbon;
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class EyeDropperPictogramColorCommand : EyeDropperCommand
{
    #region constructor

    internal EyeDropperPictogramColorCommand() { }

    #endregion

    #region public properties

    public override string ToolTipTitle => Properties.Resources.EyeDropperFillToolTip;

    #endregion

    #region protected methods

    /// <summary>
    /// Fires the base ColorChanged event first, then writes the formatter. This also happens when
    /// Color is set by code rather than by picking.
    /// </summary>
    protected override void OnColorChanged(EventArgs e)
    {
        base.OnColorChanged(e);

        using (UndoManager.BeginUndoGrouping(Properties.Resources.EyeDropperFillTransactionName))
        {
            // LastPictogramColor is written before PictogramColor, and both get the same value
            // within one undo grouping.
            FormatterContext.LastPictogramColor = this.Color;
            FormatterContext.PictogramColor = this.Color;
        }
    }

    #endregion
}
