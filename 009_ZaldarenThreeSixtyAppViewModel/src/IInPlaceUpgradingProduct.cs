/*
 * Adds a flag to a notifiable product that says whether it should be presented as having updates
 * available.
 */
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IInPlaceUpgradingProduct : INotifiableProduct
{
    bool ShouldPresentAsUpdatesAvailable { get; }
}
