/*
 * Exposes the object groups built for the chosen Grouping and raises Rebuilt and Sorted events. It
 * finds the item, group and object group that hold a given trigger, and moves triggers when
 * reordering is enabled.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerGroupManager
    {
        event EventHandler Rebuilt;

        event EventHandler Sorted;

        Grouping Grouping { get; set; }

        IEnumerable<IObjectGroup> Groups { get; }

        bool IsReorderEnabled { get; }

        ITriggerContext GetTriggerContext(ITrigger trigger);

        void MoveTrigger(ITriggerItem triggerItem, ITriggerItem nextTrigger);
    }
}
