/*
 * Computes the rollout delay for a product, using the name of a delayed-rollout key.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment
{
    public interface IDelayedRolloutService
    {
        RolloutDelay CalculateRolloutDelay(IProduct product,
                                           string delayedRolloutKeyName);
    }
}
