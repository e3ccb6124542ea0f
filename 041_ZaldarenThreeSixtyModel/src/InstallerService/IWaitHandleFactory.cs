/*
 * Declares how callers make or reach a shared wait handle.
 */
using Zaldaren.Doubles.Threading;

namespace Zaldaren.ThreeSixty.Model.InstallerService;

public interface IWaitHandleFactory
{
    IWaitHandle Create(out bool created);
    IWaitHandle Open();
}
