/*
 * Shrink-font button: on execute it refocuses the notes pane where Stage requires, then has the
 * formatter context reduce the font size inside one named undo group.
 */
using System;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public class RibbonFontShrinkCommand : RibbonFontBaseCommand
    {
        protected internal RibbonFontShrinkCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.FontShrink);
            QuickAccessKey = "FK";
        }

        public override String ToolTipTitle
        {
            get { return Resources.RibbonFontShrinkCommandToolTipTitle; }
        }

        protected override void OnExecute(params Object[] values)
        {
            // The refocus happens before the undo group opens and is not part of the undoable
            // step.
            Stage.ReFocusNotesPaneIfNeeded();

            using (UndoManager.BeginUndoGrouping(Resources.RibbonFontShrinkCommandTransactionName))
            {
                FormatterContext.ShrinkFontSize();
            }
        }
    }
}
