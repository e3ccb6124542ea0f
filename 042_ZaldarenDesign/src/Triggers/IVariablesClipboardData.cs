/*
 * Disposable holder exposing a list of IVariable objects.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers;

public interface IVariablesClipboardData : IDisposable
{
    List<IVariable> Variables { get; }
}
