/*
 * Receives a new ISession through an awaitable UpdateAsync call.
 */
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel
{
    public interface ISessionListener
    {
        Task UpdateAsync(ISession newSession);
    }
}
