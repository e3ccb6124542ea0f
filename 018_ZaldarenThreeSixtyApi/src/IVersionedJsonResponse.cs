/*
 * Adds the version string of a returned response to a JSON response.
 */
namespace Zaldaren.ThreeSixty.Api
{
    public interface IVersionedJsonResponse<out T> : IJsonResponse<T>
    {
        string Version { get; }
    }
}
