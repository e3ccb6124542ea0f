/*
 * Clear-formatting button: on execute it refocuses the notes pane where Stage decides so, then
 * clears formatting through the formatter context inside one named undo group.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public class RibbonFontClearFormattingCommand : RibbonFontBaseCommand
    {
        protected internal RibbonFontClearFormattingCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.ClearAllFormatting);
            QuickAccessKey = "E";
        }

        public override string ToolTipTitle
        {
            get { return Resources.RibbonFontClearFormattingCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
            // Runs before the undo group opens, so the refocus is not part of the undoable step.
            Stage.ReFocusNotesPaneIfNeeded();

            using (UndoManager.BeginUndoGrouping(Resources.ClearFormatting))
            {
                FormatterContext.ClearFormatting();
            }
        }
    }
}
