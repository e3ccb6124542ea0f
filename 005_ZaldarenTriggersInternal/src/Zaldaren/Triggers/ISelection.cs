/*
 * Current trigger selection, with a change event and a way to clear it.
 */
using System;

namespace Zaldaren.Triggers
{
    public interface ISelection
    {
        event EventHandler Updated;

        ITrigger CurrentTrigger { get; set; }

        void Clear();
    }
}
