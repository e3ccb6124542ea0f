/*
 * Load takes an interaction name and a bool callback, the same shape as the arguments of LoadStart
 * and LoadStop.
 */
using System;

namespace Zaldaren.Diagnostics
{
    public interface IQuestionControlActivities
    {
        IActivity Load(string interactionName, Func<bool> wasLoadedFunc);
        IActivity Show();
    }
}
