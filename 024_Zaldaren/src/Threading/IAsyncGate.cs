/*
 * Declares a gate exposing IsOpen, Increment, Decrement and an awaitable WaitAsync.
 */
using System.Threading.Tasks;

namespace Zaldaren.Threading;

public interface IAsyncGate
{
    bool IsOpen { get; }

    void Increment();
    void Decrement();

    Task WaitAsync();
}
