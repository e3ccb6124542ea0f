/*
 * Contract for stopping Peek and later starting it again.
 */
namespace Zaldaren.ThreeSixty.Common.Deployment;

public interface IPeekLifetimeManager
{
    void Stop();
    void Start();
}
