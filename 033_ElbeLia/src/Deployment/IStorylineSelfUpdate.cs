/*
 * Declares the self-update contract: state flags, an asynchronous update check, a target product
 * lookup, preparing an update on close, and an update attempt.
 */
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Common.Deployment;

namespace ElbeLia.Deployment;

public interface IStorylineSelfUpdate
{
    bool IsFrozen { get; }
    bool IsUpdateAvailable { get; }
    bool? RequestedUpdateOnClose { get; set; }

    Task CheckForUpdatesAsync();

    IInstallableProduct GetTargetProduct();

    Task PrepareForUpdateOnCloseAsync(IInstallableProduct product);

    Task TryUpdateAsync();
}
