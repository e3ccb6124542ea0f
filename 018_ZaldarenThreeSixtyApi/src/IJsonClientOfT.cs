/*
 * Generic JSON client that exposes its API version as a byte and a parameterless fetch returning
 * typed JSON.
 */
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    public interface IJsonClient<T>
    {
        byte ApiVersion { get; }

        Task<IJsonResponse<T>> GetAsync ();
    }
}
