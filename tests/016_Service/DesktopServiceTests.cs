using System;
using System.Globalization;
using System.Threading.Tasks;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;
using Xunit;

namespace Zaldaren.Tests.DesktopService
{
    /// <summary>
    /// One copy of the desktop service runs at a time: every copy serves the same channel and pipe.
    /// </summary>
    [CollectionDefinition(Name)]
    public sealed class DesktopServiceCollection
    {
        public const string Name = "016 desktop service";
    }

    /// <summary>Calls to one running copy of the program from its clients' two transports.</summary>
    [Collection(DesktopServiceCollection.Name)]
    public sealed class DesktopServiceTests : IClassFixture<DesktopServiceProcess>
    {
        private readonly DesktopServiceProcess service;

        public DesktopServiceTests(DesktopServiceProcess service)
        {
            this.service = service;
        }

        [Fact]
        public async Task ARemotingClientGetsAFactoryThatAnswers()
        {
            var factory = await service.ConnectRemotingAsync();

            Assert.True(factory.IsAlive);
            Assert.Equal(new Version(1, 131, 39495, 0), factory.ServiceVersion);
        }

        [Fact]
        public async Task OverJsonRpcANewUserIsSignedOutWithNoAdminAndTheTemplateListIsServed()
        {
            using (var jsonRpc = await service.ConnectJsonRpcAsync())
            {
                var signIn = DesktopServiceProcess.Proxy<IRpcSignInHelper>(jsonRpc);
                var configurator = DesktopServiceProcess.Proxy<IRpcConnectionConfigurator>(jsonRpc);
                var templates = DesktopServiceProcess.Proxy<IRpcTemplateFactoryHelper>(jsonRpc);
                var admin = DesktopServiceProcess.Proxy<IAdminService>(jsonRpc);
                jsonRpc.StartListening();

                Assert.Null(await signIn.GetAccessTokenAsync());
                Assert.False((await admin.GetAdminInfoAsync()).IsLoaded);
                // The per-client services are added once the client has said who it is.
                Assert.True(await configurator.ConfigureFactoriesAsync(new ClientInfo(Product.Storyline360, new Version(3, 0), new Version(1, 0), CultureInfo.InvariantCulture, 1)));
                Assert.Empty(await templates.GetMetasAsync());
            }
        }

        /// <remarks>
        /// Under Mono a named event lives in one process, so the second copy does not see the
        /// first's and cannot activate it: it ends when it finds the Remoting channel's socket
        /// taken. The activation itself is shown in one process (DesktopServiceSingleInstanceTests).
        /// </remarks>
        [Fact]
        public async Task ASecondCopyEndsAndLeavesTheFirstServing()
        {
            await service.ConnectRemotingAsync();
            using (var second = service.Start())
            {
                Assert.True(second.WaitForExit(60000));
            }

            Assert.False(service.Process.HasExited);
        }
    }

    /// <summary>A copy of the program that is told to end.</summary>
    [Collection(DesktopServiceCollection.Name)]
    public sealed class DesktopServiceExitTests
    {
        [Fact]
        public async Task ClosingItsWindowEndsTheMessageLoopAndTheProcess()
        {
            using (var service = new DesktopServiceProcess())
            {
                Assert.True((await service.ConnectRemotingAsync()).IsAlive);

                await service.CloseWindowAsync();

                Assert.True(service.Process.WaitForExit(30000));
                Assert.Equal(0, service.Process.ExitCode);
                Assert.Contains("Zaldaren.ThreeSixty.Service cleanly exited", service.LogText);
            }
        }
    }
}
