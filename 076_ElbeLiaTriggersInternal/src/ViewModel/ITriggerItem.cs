/*
 * Presents one trigger as a list row with selection, enabled and move-up/down flags, and with line
 * items for its name, action, event, conditions, options and else branch. Focus and Edit act on
 * the row.
 */
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal interface ITriggerItem
    {
        bool IsSelected { get; }
        bool Enabled { get; }
        ITrigger Trigger { get; }
        bool CanMoveUp { get; }
        bool CanMoveDown { get; }
        IReadOnlyList<ILineItem> TriggerName { get; }
        IReadOnlyList<ILineItem> Action { get; }
        IReadOnlyList<ILineItem> Event { get; }
        IReadOnlyList<IConditionLineItem> Conditions { get; }
        IReadOnlyList<ILineItem> Options { get; }
        IReadOnlyList<ILineItem> ElseLines { get; }

        void Focus();
        void Edit();
    }
}
