using System.Diagnostics;

namespace Zaldaren.Doubles.Diagnostics;

public sealed class DebuggerWrapper : IDebugger
{
    public bool IsAttached => Debugger.IsAttached;
}
