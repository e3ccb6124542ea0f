/*
 * Declares one asynchronous callback, UpdateAsync, that receives a new ISession.
 */
using Zaldaren.ThreeSixty.Model;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Common.Sessions
{
    public interface ISessionListener
    {
        Task UpdateAsync(ISession newSession);
    }
}
