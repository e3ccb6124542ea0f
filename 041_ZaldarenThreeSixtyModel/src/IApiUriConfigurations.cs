/*
 * Gets and sets two configuration sets, one for API URIs and one for services, each exchanged
 * asynchronously as a raw JSON string.
 */
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IApiUriConfigurations
    {
        Task<string> GetApiUriConfigurationsAsync();
        Task SetApiUriConfigurationsAsync(string apiUriConfigurationsJson);

        Task<string> GetApiServiceConfigurationsAsync();
        Task SetApiServiceConfigurationsAsync(string apiServiceConfigurationsJson);
    }
}
