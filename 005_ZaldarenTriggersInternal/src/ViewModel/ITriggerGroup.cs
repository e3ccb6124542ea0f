/*
 * Describes a group of trigger items under a key, with its header lines, a header enabled flag,
 * and calls to edit and focus the header.
 */
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerGroup
    {
        ITriggerGroupKey TriggerGroupKey { get; }

        IReadOnlyList<ILineItem> Header { get; }

        bool HeaderEnabled { get; }

        IReadOnlyList<ITriggerItem> Items { get; }

        void EditHeader();

        void FocusHeader();
    }
}
