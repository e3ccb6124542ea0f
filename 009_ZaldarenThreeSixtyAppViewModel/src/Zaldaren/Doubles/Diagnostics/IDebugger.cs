namespace Zaldaren.Doubles.Diagnostics;

public interface IDebugger
{
    bool IsAttached { get; }
}
