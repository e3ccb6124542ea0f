/*
 * Attempts the update asynchronously, reporting the outcome as a bool.
 */
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IStorylineUpdateCoordinator
{
    Task<bool> TryUpdateStorylineAsync();
}
