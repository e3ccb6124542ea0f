using System;
using Xunit;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.Tests.RemotingModel
{
    public class RemotingWaitHandleTests
    {
        [Fact]
        public void ClientOpensTheHandleTheServiceCreatedAndSeesItSignalled()
        {
            var configuration = new DefaultRemotingConfiguration();
            var remotingWaitHandle = new RemotingWaitHandle(configuration.Settings, configuration.Server);

            using var service = remotingWaitHandle.Create(out bool created);
            using var client = remotingWaitHandle.Open();

            Assert.True(created);
            Assert.False(client.WaitOne(TimeSpan.Zero));
            service.Set();
            Assert.True(client.WaitOne(TimeSpan.Zero));

            // A second service finds the handle already there, which the server takes as
            // "already running".
            using var second = remotingWaitHandle.Create(out bool createdAgain);
            Assert.False(createdAgain);
        }
    }
}
