using System;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Keeps the stage/production choice in the settings source and tells listeners the current
    /// environment settings, serialized, whenever it is set or reloaded.
    /// </summary>
    internal sealed class NetworkEnvironmentManager : INetworkEnvironmentManager
    {
        private readonly INetworkEnvironmentSettingsSource settingsSource;
        private readonly INetworkEnvironmentSettingsFactory settingsFactory;
        private readonly ISerializer serializer;

        public event EventHandler<EventArgs<string>> NetworkEnvironmentChanged;

        public NetworkEnvironmentManager(INetworkEnvironmentSettingsSource settingsSource, INetworkEnvironmentSettingsFactory settingsFactory, ISerializer serializer)
        {
            this.settingsSource = settingsSource;
            this.settingsFactory = settingsFactory;
            this.serializer = serializer;
        }

        public Task<string> GetEnvironmentAsync() => Task.FromResult(serializer.Serialize(settingsFactory.CreateSettings(settingsSource.UseStage)));

        public Task SetEnvironmentAsync(bool useStage)
        {
            settingsSource.UseStage = useStage;
            return ReloadAsync();
        }

        public Task SwitchEnvironmentAsync() => SetEnvironmentAsync(!settingsSource.UseStage);

        public async Task ReloadAsync()
        {
            var environment = await GetEnvironmentAsync().ConfigureAwait(false);
            NetworkEnvironmentChanged?.Invoke(this, new EventArgs<string>(environment));
        }
    }
}
