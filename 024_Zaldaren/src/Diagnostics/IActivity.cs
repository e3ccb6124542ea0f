/*
 * A disposable traced activity that exposes a stack trace and a way to defer its stop.
 */
using System;

namespace Zaldaren.Diagnostics;

public interface IActivity: IDisposable
{
    string StackTrace { get; }
    IActivityStopDeferral DeferStop();
}
