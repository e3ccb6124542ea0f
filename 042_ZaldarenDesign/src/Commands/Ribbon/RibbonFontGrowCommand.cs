/*
 * Grow-font button: on execute it refocuses the notes pane where Stage requires, then has the
 * formatter context enlarge the font size inside one named undo group.
 */
using System;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public class RibbonFontGrowCommand : RibbonFontBaseCommand
    {
        protected internal RibbonFontGrowCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.FontGrow);
            QuickAccessKey = "FG";
        }

        public override String ToolTipTitle
        {
            get { return Resources.RibbonFontGrowCommandToolTipTitle; }
        }

        protected override void OnExecute(params Object[] values)
        {
            Stage.ReFocusNotesPaneIfNeeded();

            // Grouping makes the size change undo as a single step.
            using (UndoManager.BeginUndoGrouping(Resources.RibbonFontGrowCommandTransactionName))
            {
                FormatterContext.GrowFontSize();
            }
        }
    }
}
