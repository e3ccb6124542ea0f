/*
 * Reports whether a given Product is running.
 */
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

interface IRunningProductDetector
{
    bool IsProductRunning(Product product);
}
