/*
 * Picks a text color with the eyedropper while the slide's in-place editor is held in edit mode.
 * The color is then applied as the formatter's fore color and copied to the command registered as
 * "RibbonFontColor".
 */
using Zaldaren.Windows.Forms.Forms;
using System;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class EyeDropperFontColorCommand : EyeDropperCommand
{
    #region constructor

    internal EyeDropperFontColorCommand() { }

    #endregion

    #region public properties

    public override string ToolTipTitle => Properties.Resources.EyeDropperFontToolTip;

    #endregion

    #region protected methods

    protected override void OnExecute(params object[] values)
    {
        // Edit mode opens before picking, and EndEdit sits in the finally block, so the editor is
        // closed even if the eyedropper throws.
        SlideView.InplaceEditor.BeginEdit();
        try
        {
            // The ribbon pop-up flag is set only around the base pick and is cleared before
            // EndEdit, the reverse of the opening order.
            MainFormBase.Current.SetRibbonPopUpOpen(true);
            
            base.OnExecute(values);
        }
        finally
        {
            MainFormBase.Current.SetRibbonPopUpOpen(false);
            
            SlideView.InplaceEditor.EndEdit();
        }
    }

    protected override void OnColorChanged(EventArgs e)
    {
        // After ColorChanged fires, "RibbonFontColor" must resolve to a RibbonFontColorCommand for
        // the following assignment to succeed.
        base.OnColorChanged(e);

        (Command.GetCommand("RibbonFontColor") as RibbonFontColorCommand).Color = this.Color;

        using (UndoManager.BeginUndoGrouping(Properties.Resources.RibbonFontColorCommandTransactionName))
        {
            FormatterContext.ForeColor = this.Color;
        }
    }

    #endregion
}
