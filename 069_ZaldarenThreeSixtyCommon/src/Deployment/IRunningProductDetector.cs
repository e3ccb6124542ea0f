/*
 * Contract for asking whether any process of a given product is running.
 */
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment;

public interface IRunningProductDetector
{
    bool IsProductRunning(Product product);
}
