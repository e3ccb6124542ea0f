/*
 * Registers a single Action callback through ListenForActivationRequests.
 */
using System;

namespace Zaldaren
{
    public interface ISingleInstance
    {
        void ListenForActivationRequests(Action action);
    }
}
