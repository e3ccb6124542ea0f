/*
 * Removes the selected time-layer contexts from the items selected in the timeline, all within one
 * undo group. For each selected item from the time manager, every context that is selected and
 * allows deletion is taken out of the item's context list and told it was removed. Items that are
 * ITimeCollectionItem are added to the undo group before the removal. OnUpdate is empty.
 */
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;

namespace Zaldaren.Design.Commands
{
    public sealed class DeleteFromTimelineCommand : BaseCommand
    {


        private DeleteFromTimelineCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Web16x16);
        }

        public override string Text => Zaldaren.Design.Properties.Resources.DeleteFromTimelineCommandText;

        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
        {
            using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(
                       Zaldaren.Design.Properties.Resources.DeleteFromTimelineCommandTransactionName))
            {
                foreach (ITime time in ProjectFile.TimelineService.TimeManager.GetSelectedChildrenAsITime(true))
                {
                    // ToList takes a copy, so removing from TimeLayerContexts inside the loop does
                    // not change the sequence being enumerated.
                    foreach (var context in time.TimeLayerContexts.ToList())
                    {
                        if (context.CanDeleteFromTimeline && context.Selected)
                        {
                            var temporarilyItem = time as ITimeCollectionItem;

                            // An item is added to the undo group once for each context removed
                            // from it.
                            if (temporarilyItem != null )
                                undoGroup.Add(temporarilyItem);
                            time.TimeLayerContexts.Remove(context);
                            context.NotifyRemoved();
                        }
                    }
                }
            }
        }

        protected override void OnUpdate()
        {

        }
    }
}
