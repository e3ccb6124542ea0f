using System;

namespace Zaldaren.Bootstrapper.Application;

internal interface IDispatcher
{
    void InvokeShutdown();

    void Invoke(Action callback);
}
