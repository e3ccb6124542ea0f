/*
 * Both BeginUpdate overloads return an IDisposable; one also accepts a cancel callback.
 */
using System;

namespace Zaldaren.Design.Triggers;

public interface ITriggerOperations
{
    IDisposable BeginUpdate();
    IDisposable BeginUpdate(Func<bool> cancelFunc);
}
