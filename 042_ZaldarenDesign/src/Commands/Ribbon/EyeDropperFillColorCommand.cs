/*
 * Applies a color picked from the screen with the eyedropper to the fill. Each Color assignment
 * reaches OnColorChanged, which writes the color into the formatter's fill properties.
 */
using System;
using Zaldaren.Design.UI.Ribbon;
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class EyeDropperFillColorCommand : EyeDropperCommand
{
    #region constructor

    internal EyeDropperFillColorCommand() { }

    #endregion

    #region public properties

    public override string ToolTipTitle => Properties.Resources.EyeDropperFillToolTip;

    #endregion

    #region protected methods

    /// <summary>
    /// Raises ColorChanged through the base first, then updates the formatter. This runs for any
    /// Color assignment, not only for an eyedropper pick.
    /// </summary>
    protected override void OnColorChanged(EventArgs e)
    {
        base.OnColorChanged(e);

        using (UndoManager.BeginUndoGrouping(Properties.Resources.EyeDropperFillTransactionName))
        {
            // LastFillColor and FillColor both receive Color, in that order, within one undo
            // grouping.
            FormatterContext.LastFillColor = this.Color;
            FormatterContext.FillColor = this.Color;
        }
    }

    #endregion
}
