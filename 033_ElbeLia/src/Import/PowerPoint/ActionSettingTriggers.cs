/*
 * Holds the action-setting triggers queued for each target slide in one static dictionary, keyed
 * either by slide index or by slide id. The two QueueActionSettingTrigger overloads add entries: a
 * slide-level setting is always keyed by its SlideId, while a shape-level setting is keyed by
 * index for first, last and next slide and by SlideId for a hyperlink.
 * GetActionSettingQueuedEntries gathers both kinds of entry for one slide. Because the state is
 * static, entries persist across calls until Clear runs.
 */
using System.Collections.Generic;
using Zaldaren.Design;
using ElbeLia.Import.PowerPoint.ObjectModel;

namespace ElbeLia.Import.PowerPoint
{
    internal static class ActionSettingTriggers
    {
        /// <summary>
        /// Key equality uses Id and the subtype, so a slide index and a slide id with the
        /// same number stay distinct.
        /// </summary>
        private abstract class ActionSettingId
        {
            /// <summary>
            /// Each subtype overrides this with its own auto-property, so the base constructor's
            /// assignment goes through the override and stores the value in the subtype.
            /// </summary>
            protected abstract int Id { get; set; }

            public ActionSettingId(int id)
            {
                Id = id;
            }

            /// <summary>
            /// Matches only the same ActionSettingId subtype with an equal Id, e.g. index 3 does
            /// not equal slide id 3.
            /// </summary>
            public override bool Equals(object obj)
            {
                return obj != null && obj.GetType() == GetType() && Id == ((ActionSettingId)obj).Id;
            }

            /// <summary>
            /// Only Id feeds the hash, so index 3 and slide id 3 land in the same bucket and Equals
            /// tells them apart.
            /// </summary>
            public override int GetHashCode()
            {
                return Id.GetHashCode();
            }

            public override string ToString()
            {
                return string.Format("{{Id: {0}}}", Id);
            }
        }

        private sealed class SlideIndexActionSettingId : ActionSettingId
        {
            protected override int Id { get; set; }

            public SlideIndexActionSettingId(int index) : base(index)
            {
            }
        }

        private sealed class SlideIdActionSettingId : ActionSettingId
        {
            protected override int Id { get; set; }

            public SlideIdActionSettingId(int id) : base(id)
            {
            }

            /// <summary>
            /// Labels the value as a slide id so it can be told apart from an index key in output.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{{slideId: {0}}}", Id);
            }
        }

        /// <summary>
        /// Maps each target key to the entries waiting for it, in the order they were queued.
        /// </summary>
        private static readonly Dictionary<ActionSettingId, List<ActionSettingTriggerEntry>> dictionary = new Dictionary<ActionSettingId, List<ActionSettingTriggerEntry>>();

        public static void Clear()
        {
            dictionary.Clear();
        }

        public static void QueueActionSettingTrigger(ISlide slide, ActionSettingInfo actionSettingInfo, int slideIndex)
        {
            // A slide-level setting is always keyed by its SlideId, whatever its action.
            ActionSettingId key = new SlideIdActionSettingId(actionSettingInfo.SlideId);
            ActionSettingTriggerEntry value = new ActionSettingSlideTriggerEntry(slide, actionSettingInfo);
            // An existing key gets the entry appended; a new key starts a one-element list.
            if (dictionary.ContainsKey(key))
            {
                dictionary[key].Add(value);
                return;
            }
            dictionary.Add(key, new List<ActionSettingTriggerEntry> { value });
        }

        public static void QueueActionSettingTrigger(IShape shape, ActionSettingInfo actionSettingInfo, int slideIndex, int slideCount)
        {
            // Stays null for any action other than the four below, and then nothing is queued.
            ActionSettingId actionSettingId = null;
            if (actionSettingInfo.SettingAction == ActionSettingInfo.Action.FirstSlide)
            {
                // First slide is keyed as index 1, so index lookups must count from 1 to match.
                actionSettingId = new SlideIndexActionSettingId(1);
            }
            else if (actionSettingInfo.SettingAction == ActionSettingInfo.Action.LastSlide)
            {
                // For example, with slideCount 10 the last-slide key is index 10.
                actionSettingId = new SlideIndexActionSettingId(slideCount);
            }
            else if (actionSettingInfo.SettingAction == ActionSettingInfo.Action.NextSlide)
            {
                // For example, a shape on slide index 4 queues under index 5, found by a later
                // lookup with slideIndex 5.
                actionSettingId = new SlideIndexActionSettingId(slideIndex + 1);
            }
            else if (actionSettingInfo.SettingAction == ActionSettingInfo.Action.Hyperlink)
            {
                actionSettingId = new SlideIdActionSettingId(actionSettingInfo.SlideId);
            }

            if (actionSettingId != null)
            {
                ActionSettingTriggerEntry value = new ActionSettingTriggerEntry(shape, actionSettingInfo);
                if (dictionary.ContainsKey(actionSettingId))
                {
                    dictionary[actionSettingId].Add(value);
                }
                else
                {
                    dictionary.Add(actionSettingId, new List<ActionSettingTriggerEntry> { value });
                }
            }
        }

        public static List<ActionSettingTriggerEntry> GetActionSettingQueuedEntries(int slideId, int slideIndex)
        {
            List<ActionSettingTriggerEntry> list = new List<ActionSettingTriggerEntry>();
            SlideIdActionSettingId key = new SlideIdActionSettingId(slideId);
            SlideIndexActionSettingId key2 = new SlideIndexActionSettingId(slideIndex);
            // Entries keyed by slide id come first, then those keyed by index; with neither key
            // present the new list is returned empty.
            if (dictionary.ContainsKey(key))
            {
                list.AddRange(dictionary[key]);
            }
            if (dictionary.ContainsKey(key2))
            {
                list.AddRange(dictionary[key2]);
            }
            return list;
        }
    }
}
