/*
 * A keyed group of trigger items whose header can be focused or put into edit mode.
 */
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal interface ITriggerGroup
    {
        ITriggerGroupKey TriggerGroupKey { get; }
        IReadOnlyList<ITriggerItem> Items { get; }

        void EditHeader();

        void FocusHeader();
    }
}
