/*
 * Lets callers run a callback on the dispatcher and request its shutdown.
 */
using System;

namespace ElbeLia.Bootstrapper.Application;

internal interface IDispatcher
{
    void InvokeShutdown();

    void Invoke(Action callback);
}
