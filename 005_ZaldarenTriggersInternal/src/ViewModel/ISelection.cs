/*
 * Tracks the current wrapped trigger and raises Updated when it changes. Select takes a legacy
 * Trigger rather than an ITrigger.
 */
using System;

using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ISelection
    {
        event EventHandler Updated;

        ITrigger CurrentTrigger { get; set; }

        void Clear();

        void Select(Trigger selectedTrigger);
    }
}
