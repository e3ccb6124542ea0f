/*
 * Exposes one asynchronous update attempt that returns a Boolean and is told whether it runs at
 * startup.
 */
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IAutomaticUpdate
{
    Task<bool> TryUpdateAsync(bool onStartup);
}
