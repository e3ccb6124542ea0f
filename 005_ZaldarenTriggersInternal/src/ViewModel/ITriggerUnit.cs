/*
 * Reads one typed value from a trigger, and either sets it now or returns an Action that sets it
 * later.
 */
using System;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerUnit<T>
    {
        T GetCurrent(ITrigger trigger);

        Action CreateSetAction(ITrigger trigger, T value);

        void SetValue(ITrigger trigger, T value);
    }
}
