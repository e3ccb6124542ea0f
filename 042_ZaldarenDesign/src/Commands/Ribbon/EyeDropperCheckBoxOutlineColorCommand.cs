/*
 * Applies a color picked from the screen with the eyedropper to check box outlines. The Color
 * setter inherited from EyeDropperCommand calls OnColorChanged, which writes the color into the
 * formatter.
 */
using System;
using Zaldaren.Design.UI.Ribbon;
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class EyeDropperCheckBoxOutlineColorCommand : EyeDropperCommand
{
    #region constructor

    internal EyeDropperCheckBoxOutlineColorCommand() { }

    #endregion

    #region public properties

    public override string ToolTipTitle => Properties.Resources.EyeDropperCheckBoxOutlineToolTip;

    #endregion

    #region protected methods

    /// <summary>
    /// Runs on every Color assignment, not only after an eyedropper pick. Base goes first, so
    /// ColorChanged handlers fire before the formatter changes.
    /// </summary>
    protected override void OnColorChanged(EventArgs e)
    {
        base.OnColorChanged(e);

        using (UndoManager.BeginUndoGrouping(Properties.Resources.EyeDropperCheckBoxOutlineTransactionName))
        {
            // Both outline properties get the same color within one undo grouping.
            FormatterContext.CheckBoxLastLineColor = Color;
            FormatterContext.CheckLineColor = Color;
        }
    }

    #endregion
}
