/*
 * Sends an asynchronous pingback to a given URI, with no result value.
 */
using System;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IAuthenticatedPingback
    {
        Task PingbackAsync(Uri pingbackUri);
    }
}
