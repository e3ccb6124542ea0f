using System;
using System.Globalization;
using System.Threading.Tasks;
using Xunit;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.ThreeSixty.Remoting.Server.Internal;

namespace Zaldaren.Tests.RemotingServer
{
    /// <summary>
    /// The service's remoting wrapper of the network environment: calls wait for a client's
    /// BeginInit/EndInit bracket, results travel back through the completion source, and a client
    /// that can no longer take an event is dropped so that the others still get theirs.
    /// </summary>
    public class NetworkEnvironmentRelayTests
    {
        [Fact]
        public async Task CallWaitsForTheClientsSetupAndItsResultReachesTheCompletionSource()
        {
            var model = new EnvironmentModel { Environment = "stage" };
            var relay = new NetworkEnvironmentManager(model, new Client());
            var completion = new MarshalableCompletionSource<string>(null, "test");

            relay.BeginInit();
            var call = Task.Run(() => relay.GetEnvironmentAsync(completion));
            await Task.Delay(200);
            Assert.False(call.IsCompleted);

            relay.EndInit();
            await call;
            Assert.Equal("stage", await completion.Task);
        }

        [Fact]
        public void ClientThatThrowsIsDroppedAndTheOthersStillGetTheChange()
        {
            var model = new EnvironmentModel();
            var relay = new NetworkEnvironmentManager(model, new Client());
            int deadCalls = 0;
            var received = new System.Collections.Generic.List<string>();
            relay.NetworkEnvironmentChanged += (_, _) =>
            {
                deadCalls++;
                throw new InvalidOperationException("client gone");
            };
            relay.NetworkEnvironmentChanged += (_, e) => received.Add(e.Value);

            model.Raise("stage");
            model.Raise("production");

            Assert.Equal(1, deadCalls);
            Assert.Equal(new[] { "stage", "production" }, received);
        }

        [Fact]
        public async Task NotificationListenerThatThrowsIsDroppedFromTheRelay()
        {
            var model = new Zaldaren.ThreeSixty.Core.Internal.ServiceOriginatedNotifier();
            var relay = new ServiceOriginatedNotifier(model, new Client());
            int deadCalls = 0;
            var received = new System.Collections.Generic.List<string>();
            relay.OnNotification += (_, _) =>
            {
                deadCalls++;
                throw new InvalidOperationException("client gone");
            };
            relay.OnNotification += (_, e) => received.Add(e.Value);

            await model.SendNotificationAsync("first");
            await model.SendNotificationAsync("second");

            Assert.Equal(1, deadCalls);
            Assert.Equal(new[] { "first", "second" }, received);
        }

        private sealed class EnvironmentModel : ThreeSixty.Model.INetworkEnvironmentManager
        {
            public string Environment { get; set; }

            public event EventHandler<EventArgs<string>> NetworkEnvironmentChanged;

            public void Raise(string environment) => NetworkEnvironmentChanged?.Invoke(this, new EventArgs<string>(environment));

            public Task<string> GetEnvironmentAsync() => Task.FromResult(Environment);

            public Task SetEnvironmentAsync(bool useStage) => Task.CompletedTask;

            public Task SwitchEnvironmentAsync() => Task.CompletedTask;

            public Task ReloadAsync() => Task.CompletedTask;
        }

        private sealed class Client : IClientInfo
        {
            public Product Product => default;
            public Version ProductVersion => new Version(1, 0);
            public Version ApiVersion => new Version(1, 0);
            public CultureInfo CultureInfo => CultureInfo.InvariantCulture;
            public int ProcessId => 1;
        }
    }
}
