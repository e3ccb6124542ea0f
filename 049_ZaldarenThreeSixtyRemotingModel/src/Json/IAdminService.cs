/*
 * Fetches admin info as a Task; the token defaults to default, which can never be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

public interface IAdminService
{
    Task<AdminInfo> GetAdminInfoAsync(CancellationToken cancellationToken = default);
}
