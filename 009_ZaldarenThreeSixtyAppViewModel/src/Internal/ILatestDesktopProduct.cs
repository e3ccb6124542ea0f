/*
 * Extends an installable product with a way to compute its rollout delay.
 */
using Zaldaren.ThreeSixty.Common.Deployment;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface ILatestDesktopProduct : IInstallableProduct
{
    RolloutDelay CalculateRolloutDelay();
}
