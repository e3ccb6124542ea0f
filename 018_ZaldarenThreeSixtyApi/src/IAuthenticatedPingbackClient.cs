/*
 * Sends an authenticated pingback to a given URI and completes asynchronously.
 */
using System;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    public interface IAuthenticatedPingbackClient
    {
        Task PingbackAsync(Uri pingbackUri);
    }
}
