/*
 * Implements click, range and toggle selection of triggers on top of a shared selection. Each
 * method ignores an empty call or a call with a single null. The class remembers an anchor, the
 * trigger last chosen by Select or added by AmendSelection. SetSelectRange uses that anchor as the
 * fixed end of a range.
 */
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class TriggersMultiSelect : ITriggersMultiSelect
    {
        private ITrigger lastSelectedTrigger;
        private readonly ISelection selection;
        private readonly ITriggerGroupManager triggerGroupManager;

        public TriggersMultiSelect(ISelection selection, ITriggerGroupManager triggerGroupManager)
        {
            this.selection = selection;
            this.triggerGroupManager = triggerGroupManager;
        }

        public void Select(params ITrigger[] triggers)
        {
            // && binds tighter than ||, so a call with several triggers passes even if some are
            // null; only a lone null is ignored.
            if (triggers.Length == 0 || triggers.Length == 1 && triggers[0] == null)
            {
                return;
            }
            selection.Clear();
            selection.AddToSelection(triggers);
            lastSelectedTrigger = triggers[0];
        }

        public void SetSelectRange(params ITrigger[] triggers)
        {
            if (triggers.Length == 0 || triggers.Length == 1 && triggers[0] == null)
            {
                return;
            }
            // Flattens every trigger into display order: groups are gathered per section in
            // first-seen section order, then come each group's subgroups and their items.
            var flatTriggerList =
                triggerGroupManager.Groups
                    .GroupBy(group => group.Section)
                    .ToList()
                    .SelectMany(groups => groups)
                    .SelectMany(group => group.Groups)
                    .SelectMany(group => group.Items)
                    .Select(item => item.Trigger)
                    .ToList();

            if (!selection.Contains(lastSelectedTrigger))
            {
                lastSelectedTrigger = selection.CurrentTrigger ?? flatTriggerList.First();
            }

            // The range runs from the smallest to the largest index among the clicked triggers and
            // the anchor. Example: anchor at 2 and click at 5 give GetRange(2, 4), selecting
            // indices 2 to 5. The anchor is not moved, so a further range click extends from 2
            // again.
            var startEnd =
                triggers.Select(trigger => flatTriggerList.IndexOf(trigger))
                    .Append(flatTriggerList.IndexOf(lastSelectedTrigger))
                    .OrderBy(x => x)
                    .ToArray();

            var result = flatTriggerList.GetRange(startEnd[0], startEnd.Last() - startEnd[0] + 1);
            selection.Clear();
            selection.AddToSelection(result.ToArray());
        }

        public void AmendSelection(params ITrigger[] triggers)
        {
            if (triggers.Length == 0 || triggers.Length == 1 && triggers[0] == null)
            {
                return;
            }
            // Toggle: already-selected triggers are removed and the anchor stays as it was.
            if (selection.Contains(triggers))
            {
                selection.RemoveFromSelection(triggers);
                return;
            }
            selection.AddToSelection(triggers);
            lastSelectedTrigger = triggers[0];
        }
    }
}
