/*
 * Remote contract for reading and writing the API URI configuration as JSON, with results
 * delivered through completion sources.
 */
namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IApiUriConfigurations
    {
        void GetApiUriConfigurationAsync(MarshalableCompletionSource<string> marshalableCompletionSource);
        void SetApiUriConfigurationAsync(string apiUriConfigurationsJson, MarshalableCompletionSource marshalableCompletionSource);
    }
}
