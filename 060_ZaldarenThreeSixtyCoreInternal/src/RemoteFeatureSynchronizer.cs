/*
 * Fetches remote feature flags and replaces the registry's enabled set with the server's list on
 * each synchronization. The client is built with a DummySerializer, and its raw JSON is then
 * parsed here into a JObject by the ruby-case serializer.
 */
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json.Linq;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class RemoteFeatureSynchronizer : Synchronizer
    {
        private const string FeaturesPropertyName = "features";

        private readonly ISerializer serializer;
        private readonly IJsonClient<string> remoteFeatureClient;
        private readonly IRemoteFeatureFlagRegistry remoteFeatureFlagRegistry;

        public RemoteFeatureSynchronizer(
            IApiUris apiUris,
            Func<VersionedUri, ISerializer, IJsonClient<string>> clientFactory,
            IRemoteFeatureFlagRegistry remoteFeatureFlagRegistry)
        {
            remoteFeatureClient = clientFactory.Invoke(apiUris.RemoteFeatures, new DummySerializer());
            this.remoteFeatureFlagRegistry = remoteFeatureFlagRegistry;
            serializer = new RubyCaseJsonConvertSerializer();
        }

        protected override async Task SynchronizeCoreAsync(CancellationToken cancellationToken)
        {
            var response = await remoteFeatureClient.GetAsync().ConfigureAwait(false);
            var json = response.RawJson;

            var deserializedObject = serializer.Deserialize<JObject>(json);
            // The "features" property is matched case-insensitively, and its value must convert to
            // a string array; for example {"features":["a","b"]} enables a and b.
            var featuresProperty = deserializedObject.Property(FeaturesPropertyName, StringComparison.OrdinalIgnoreCase);
            
            var enabledFeatures = featuresProperty.Value.ToObject<string[]>();
            remoteFeatureFlagRegistry.SetEnabledFeatures(enabledFeatures);
        }
    }
}
