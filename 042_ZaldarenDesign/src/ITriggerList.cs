/*
 * Holds triggers, with add, remove, and find by trigger GUID.
 */
using Zaldaren.Design.Triggers;
using System;

namespace Zaldaren.Design
{
    public interface ITriggerList
    {
        void Add(ITriggerBase trigger);
        void Remove(ITriggerBase trigger);
        ITriggerBase Find(Guid triggerId);
    }
}
