/*
 * Exposes the API URI configuration store across a remoting boundary by wrapping the in-process
 * model object. Each call starts the wrapped asynchronous operation through RemoteWorker.Run and
 * reports the outcome through the caller's marshalable completion source, not through a return
 * value.
 */
using System;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class ApiUriConfigurations : MarshalByRefObject, IApiUriConfigurations
    {
        private readonly ThreeSixty.Model.IApiUriConfigurations apiUriConfigurations;

        public ApiUriConfigurations(ThreeSixty.Model.IApiUriConfigurations apiUriConfigurations)
        {
            this.apiUriConfigurations = apiUriConfigurations;
        }

        /// <summary>
        /// Returns nothing; the configuration string arrives only when the completion source is
        /// completed.
        /// </summary>
        public void GetApiUriConfigurationAsync(MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => apiUriConfigurations.GetApiUriConfigurationsAsync(), marshalableCompletionSource, true);
        }

        public void SetApiUriConfigurationAsync(string apiUriConfigurationsJson, MarshalableCompletionSource marshalableCompletionSource)
        {
            RemoteWorker.Run(() => apiUriConfigurations.SetApiUriConfigurationsAsync(apiUriConfigurationsJson), marshalableCompletionSource, true);
        }
    }
}
