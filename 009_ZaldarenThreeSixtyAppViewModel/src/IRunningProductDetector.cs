/*
 * Answers whether the given Product is currently running.
 */
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IRunningProductDetector
{
    bool IsProductRunning(Product product);
}
