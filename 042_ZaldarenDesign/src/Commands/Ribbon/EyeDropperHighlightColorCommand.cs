/*
 * Picks a highlight color with the eyedropper while the slide's in-place editor is in edit mode.
 * The color becomes the formatter's back color and is copied to the command registered as
 * "RibbonFontHighlight".
 */
using System;
using Zaldaren.Design.UI.Ribbon;
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class EyeDropperHighlightColorCommand : EyeDropperCommand
{
    #region constructor

    internal EyeDropperHighlightColorCommand() { }

    #endregion

    #region public properties

    public override string ToolTipTitle => Properties.Resources.EyeDropperHighlightToolTip;

    #endregion

    #region protected methods

    protected override void OnExecute(params object[] values)
    {
        // BeginEdit precedes the pick, and EndEdit runs in finally, so edit mode ends even when
        // the base OnExecute throws.
        SlideView.InplaceEditor.BeginEdit();
        try
        {
            base.OnExecute(values);
        }
        finally
        {
            SlideView.InplaceEditor.EndEdit();
        }
    }

    protected override void OnColorChanged(EventArgs e)
    {
        // The base raises ColorChanged first. After that, "RibbonFontHighlight" must resolve to a
        // RibbonFontHighlightCommand, or the following assignment fails.
        base.OnColorChanged(e);

        (Command.GetCommand("RibbonFontHighlight") as RibbonFontHighlightCommand).Color = this.Color;

        using (UndoManager.BeginUndoGrouping(Properties.Resources.RibbonFontHighlightCommandTransactionName))
        {
            FormatterContext.BackColor = this.Color;
        }
    }

    #endregion
}
